/*
 * Read-only module view under "/View/ProfiNet", sharing that path with the CPU view controller but
 * using different URI names. GetModuleList and GetModule forward a string parameter and return the
 * service result unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/View/ProfiNet")]
    public class ProfiNetModuleViewController
    {
        [AppResource("ProfiNetModuleViewService")]
        public IProfiNetModuleViewService ModuleService;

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
