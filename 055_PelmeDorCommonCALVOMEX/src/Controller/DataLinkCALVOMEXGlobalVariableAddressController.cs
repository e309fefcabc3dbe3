using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller
{
    /// <summary>
    /// Shares the "/CALVOMEX" prefix with several controllers, so each URI name under it must stay
    /// unique.
    /// </summary>
    [AppController("/CALVOMEX")]
    public class DataLinkCALVOMEXGlobalVariableAddressController
    {
        /// <summary>
        /// Resolved by this registered name, which has to match the service registration exactly.
        /// </summary>
        [AppResource("DataLinkCALVOMEXGlobalVariableAddressService")]
        public IDataLinkCALVOMEXGlobalVariableAddressService VariableService;

        [AppUri("UpdateAddress")]
        public void UpdateAddress([AppParameter] JToken param)
        {
            VariableService.UpdateAddress(param);
        }
    }
}
