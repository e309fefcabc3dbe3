using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller
{
    /// <summary>
    /// UpdateOPC sits under "/CALVOMEX", so its name must stay unique among that prefix's URIs.
    /// </summary>
    [AppController("/CALVOMEX")]
    public class DataLinkCALVOMEXGlobalVariableOPCController
    {
        /// <summary>
        /// Resolved by name, which has to match the OPC service registration.
        /// </summary>
        [AppResource("DataLinkCALVOMEXGlobalVariableOPCService")]
        public IDataLinkCALVOMEXGlobalVariableOPCService VariableService;

        [AppUri("UpdateOPC")]
        public void UpdateOPC([AppParameter] JToken param)
        {
            VariableService.UpdateOPC(param);
        }
    }
}
