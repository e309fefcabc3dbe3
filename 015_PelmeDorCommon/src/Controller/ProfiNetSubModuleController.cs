/*
 * Add, delete and read endpoints for submodules under "/ProfiNet/Sub", each a one-line relay to
 * ModuleService. This controller has no update endpoint, and AddModule returns the service's
 * string.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/ProfiNet/Sub")]
    public class ProfiNetSubModuleController
    {
        [AppResource("ProfiNetSubModuleService")]
        public IProfiNetSubModuleService ModuleService;

        [AppUriAttribute("AddModule")]
        public string AddModule([AppParameterAttribute] JToken param)
        {
            return ModuleService.AddModule(param);
        }

        [AppUriAttribute("DeleteModule")]
        public void DeleteModule([AppParameterAttribute] string param)
        {
            ModuleService.DeleteModule(param);
        }

        [AppUriAttribute("GetModule")]
        public JToken GetModule([AppParameterAttribute] string param)
        {
            return ModuleService.GetModule(param);
        }

        /// <summary>
        /// This takes a JToken, while GetModuleList in the view controller for "/View/ProfiNet/Sub"
        /// takes a string.
        /// </summary>
        [AppUriAttribute("GetModuleList")]
        public JArray GetModuleList([AppParameterAttribute] JToken param)
        {
            return ModuleService.GetModuleList(param);
        }

    }
}
