/*
 * Endpoints for port submodules under "/ProfiNet/Port/Sub", each a direct relay to the injected
 * ModuleService. AddModule and UpdateModule take a JToken, while DeleteModule and GetModule take a
 * string. AddModule returns the service's string, and the update and delete calls return nothing.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/ProfiNet/Port/Sub")]
    public class ProfiNetPortSubModuleController
    {
        [AppResource("ProfiNetPortSubModuleService")]
        public IProfiNetPortSubModuleService ModuleService;

        [AppUriAttribute("AddModule")]
        public string AddModule([AppParameterAttribute] JToken param)
        {
            return ModuleService.AddModule(param);
        }

        [AppUriAttribute("UpdateModule")]
        public void UpdateModule([AppParameterAttribute] JToken param)
        {
            ModuleService.UpdateModule(param);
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
        /// This takes a JToken, unlike the string parameter of GetModuleList in
        /// ProfiNetPortSubModuleViewController, so the two list calls are not interchangeable.
        /// </summary>
        [AppUriAttribute("GetModuleList")]
        public JArray GetModuleList([AppParameterAttribute] JToken param)
        {
            return ModuleService.GetModuleList(param);
        }

    }
}
