/*
 * Read-only view of interface submodules under "/View/ProfiNet/Interface/Sub". GetModuleList
 * returns the service's JArray and GetModule its JToken, each for a string parameter passed
 * through to the injected view service without checks.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/View/ProfiNet/Interface/Sub")]
    public class ProfiNetInterfaceSubModuleViewController
    {
        [AppResource("ProfiNetInterfaceSubModuleViewService")]
        public IProfiNetInterfaceSubModuleViewService ModuleService;

        [AppUriAttribute("GetModuleList")]
        public JArray GetModuleList([AppParameterAttribute] string param)
        {
            return ModuleService.GetModuleList(param);
        }

        [AppUriAttribute("GetModule")]
        public JToken GetModule([AppParameterAttribute] string param)
        {
            return ModuleService.GetModule(param);
        }

    }
}
