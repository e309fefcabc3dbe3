using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller
{
    /// <summary>
    /// The "/CALVOMEX/Refresh" prefix keeps this UpdateVariable apart from the variable UpdateVariable
    /// under "/CALVOMEX".
    /// </summary>
    [AppController("/CALVOMEX/Refresh")]
    public class DataLinkCALVOMEXGlobalVariableRefreshController
    {
        [AppResource("DataLinkCALVOMEXGlobalVariableRefreshService")]
        public IDataLinkCALVOMEXGlobalVariableRefreshService VariableService;

        /// <summary>
        /// The URI is "UpdateVariable" even though the method is named RefreshVariable. Callers use
        /// the URI.
        /// </summary>
        [AppUri("UpdateVariable")]
        public void RefreshVariable([AppParameter] JToken param)
        {
            VariableService.UpdateVariable(param);
        }
    }
}
