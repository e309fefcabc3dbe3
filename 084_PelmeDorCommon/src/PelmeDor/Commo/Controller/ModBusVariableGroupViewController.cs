/*
 * Forwards GetGroupList calls, under the controller path /ModBusVariableGroupView, to the injected
 * group view service. The string parameter is passed on unchanged and the service's JArray is
 * returned as it is.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Commo.Controller
{
    [AppControllerAttribute("/ModBusVariableGroupView")]
    public class ModBusVariableGroupViewController
    {
        [AppResource("ModBusVariableGroupViewService")]
        public IModBusVariableGroupViewService VariableGroupViewService = null;

        [AppUri("GetGroupList")]
        public JArray GetGroupList([AppParameter]string param)
        {
            return VariableGroupViewService.GetGroupList(param);
        }
    }
}
