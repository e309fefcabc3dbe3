/*
 * Write-and-read endpoints for interface submodules under "/ProfiNet/Interface/Sub", each a
 * one-line relay to the injected ModuleService. AddModule and UpdateModule take a JToken body,
 * while every delete and read takes a string. AddModule returns the service's string result, and
 * the update and delete calls return nothing. No method checks its input or catches errors, so
 * null or malformed parameters and any exception from the service reach the caller unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/ProfiNet/Interface/Sub")]
    public class ProfiNetInterfaceSubModuleController
    {
        /// <summary>
        /// This class never assigns the field, so it has to be set before any endpoint is invoked;
        /// otherwise each call throws NullReferenceException.
        /// </summary>
        [AppResource("ProfiNetInterfaceSubModuleService")]
        public IProfiNetInterfaceSubModuleService ModuleService;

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

        [AppUriAttribute("DeleteModuleByParentId")]
        public void DeleteModuleByParentId([AppParameterAttribute] string param)
        {
            ModuleService.DeleteModuleByParentId(param);
        }

        /// <summary>
        /// This is a separate service call from DeleteModuleByParentId, though it takes the same
        /// string parameter; what each one removes is decided entirely by the service.
        /// </summary>
        [AppUriAttribute("DeleteModuleListByParentId")]
        public void DeleteModuleListByParentId([AppParameterAttribute] string param)
        {
            ModuleService.DeleteModuleListByParentId(param);
        }

        [AppUriAttribute("GetModule")]
        public JToken GetModule([AppParameterAttribute] string param)
        {
            return ModuleService.GetModule(param);
        }

        [AppUriAttribute("GetModuleByParentId")]
        public JToken GetModuleByParentId([AppParameterAttribute] string param)
        {
            return ModuleService.GetModuleByParentId(param);
        }

        [AppUriAttribute("GetModuleList")]
        public JArray GetModuleList([AppParameterAttribute] string param)
        {
            return ModuleService.GetModuleList(param);
        }

    }
}
