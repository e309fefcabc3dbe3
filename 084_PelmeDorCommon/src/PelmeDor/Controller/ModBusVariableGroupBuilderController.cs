/*
 * Serves two requests under the /ModBusVariableView path by calling the injected variable view
 * service. One lists variables by group id and the other by area id. Each passes the string
 * parameter on unchanged and returns the service's JArray as it is.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common;
using PelmeDor.Common.Service;

namespace PelmeDor.Controller
{
    [AppControllerAttribute("/ModBusVariableView")]
    public class ModBusVariableGroupBuilderController
    {
        /// <summary>
        /// Resolved by the name ModBusVariableViewService. It stays null until injected, and both
        /// methods need it.
        /// </summary>
        [AppResource("ModBusVariableViewService")]
        public IModBusVariableViewService VariableViewService = null;

        [AppUri("GetVariableListByGroupId")]
        public JArray GetVariableListByGroupId([AppParameter]string param)
        {
            return VariableViewService.GetVariableListByGroupId(param);
        }

        [AppUri("GetVariableListByAreaId")]
        public JArray GetVariableListByAreaId([AppParameter]string param)
        {
            return VariableViewService.GetVariableListByAreaId(param);
        }
    }
}
