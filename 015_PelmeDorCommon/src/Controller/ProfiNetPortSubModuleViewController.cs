/*
 * Read-only view of port submodules under "/View/ProfiNet/Port/Sub". GetModuleList and GetModule
 * each take a string parameter and return the injected view service's JArray or JToken untouched.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/View/ProfiNet/Port/Sub")]
    public class ProfiNetPortSubModuleViewController
    {
        [AppResource("ProfiNetPortSubModuleViewService")]
        public IProfiNetPortSubModuleViewService ModuleService;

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
