/*
 * Add, delete and read endpoints for modules under "/ProfiNet", each forwarding its one parameter
 * to the injected ModuleService with no checks. AddModule takes a JToken and returns the service's
 * string. This controller has no update endpoint.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/ProfiNet")]
    public class ProfiNetModuleController
    {
        /// <summary>
        /// Must be assigned from outside before any call, since this class never sets it.
        /// </summary>
        [AppResource("ProfiNetModuleService")]
        public IProfiNetModuleService ModuleService;

        [AppUriAttribute("AddModule")]
        public string AddModule([AppParameterAttribute]JToken param)
        {
            return ModuleService.AddModule(param);
        }

        [AppUriAttribute("DeleteModule")]
        public void DeleteModule([AppParameterAttribute]string param)
        {
            ModuleService.DeleteModule(param);
        }

        [AppUriAttribute("GetModule")]
        public JToken GetModule([AppParameterAttribute]string param)
        {
            return ModuleService.GetModule(param);
        }

        [AppUriAttribute("GetModuleList")]
        public JArray GetModuleList([AppParameterAttribute]string param)
        {
            return ModuleService.GetModuleList(param);
        }

    }
}
