/*
 * Endpoints for system submodule hubs under "/ProfiNet/System/Sub/Module", each relaying its
 * parameter to HubService. AddHub takes a JToken and returns the service's string, while deletes
 * and reads take a string. Unlike the submodule hub controller, it has no UpdateHub, so through
 * these endpoints a hub can only be changed by deleting and adding it again.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/ProfiNet/System/Sub/Module")]
    public class ProfiNetSystemSubModuleHubController
    {
        /// <summary>
        /// Must be set before any call, since this class does not assign it.
        /// </summary>
        [AppResource("ProfiNetSystemSubModuleHubService")]
        public IProfiNetSystemSubModuleHubService HubService;

        [AppUriAttribute("AddHub")]
        public string AddHub([AppParameterAttribute] JToken param)
        {
            return HubService.AddHub(param);
        }

        [AppUriAttribute("DeleteHub")]
        public void DeleteHub([AppParameterAttribute] string param)
        {
            HubService.DeleteHub(param);
        }

        [AppUriAttribute("DeleteHubByParentId")]
        public void DeleteHubByParentId([AppParameterAttribute] string param)
        {
            HubService.DeleteHubByParentId(param);
        }

        [AppUriAttribute("GetHub")]
        public JToken GetHub([AppParameterAttribute] string param)
        {
            return HubService.GetHub(param);
        }

        [AppUriAttribute("GetHubByParentId")]
        public JToken GetHubByParentId([AppParameterAttribute] string param)
        {
            return HubService.GetHubByParentId(param);
        }

    }
}
