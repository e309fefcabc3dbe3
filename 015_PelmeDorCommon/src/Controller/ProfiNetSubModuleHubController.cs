/*
 * Endpoints for submodule hubs under "/ProfiNet/Sub/Module", each passing its one parameter to
 * HubService. AddHub and UpdateHub take a JToken, and the deletes and reads take a string. AddHub
 * returns the service's string, while update and delete return nothing, so callers learn of
 * failures only through exceptions thrown by the service.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/ProfiNet/Sub/Module")]
    public class ProfiNetSubModuleHubController
    {
        /// <summary>
        /// Never assigned in this class; if it is null, every endpoint throws
        /// NullReferenceException.
        /// </summary>
        [AppResource("ProfiNetSubModuleHubService")]
        public IProfiNetSubModuleHubService HubService;

        [AppUriAttribute("AddHub")]
        public string AddHub([AppParameterAttribute] JToken param)
        {
            return HubService.AddHub(param);
        }

        [AppUriAttribute("UpdateHub")]
        public void UpdateHub([AppParameterAttribute] JToken param)
        {
            HubService.UpdateHub(param);
        }

        [AppUriAttribute("DeleteHub")]
        public void DeleteHub([AppParameterAttribute] string param)
        {
            HubService.DeleteHub(param);
        }

        /// <summary>
        /// This removes by the given string through a separate service method, not by looping over
        /// DeleteHub here.
        /// </summary>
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
