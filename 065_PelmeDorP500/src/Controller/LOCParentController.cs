/*
 * Exposes hub operations under the shared '/LOC' path, forwarding each to LOCHubService: add,
 * update and delete by hub parameter, plus delete and get by parent id. AddHub returns the
 * service's string result, while UpdateHub and both deletes return nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    [AppController("/LOC")]
    public class LOCParentController
    {
        [AppResource("LOCHubService")]
        public ILOCHubService HubService;

        [AppUri("AddHub")]
        public string AddHub([AppParameter]JToken param)
        {
            return HubService.AddHub(param);
        }

        [AppUri("UpdateHub")]
        public void UpdateHub([AppParameter]JToken param)
        {
            HubService.UpdateHub(param);
        }

        [AppUri("DeleteHub")]
        public void DeleteHub([AppParameter]string param)
        {
            HubService.DeleteHub(param);
        }

        [AppUri("DeleteHubByParentId")]
        public void DeleteHubByParentId([AppParameter]string param)
        {
            HubService.DeleteHubByParentId(param);
        }

        [AppUri("GetHub")]
        public JToken GetHub([AppParameter]string param)
        {
            return HubService.GetHub(param);
        }

        /// <summary>
        /// Returns a single JToken rather than a JArray, so one hub is reported per parent id.
        /// </summary>
        [AppUri("GetHubByParentId")]
        public JToken GetHubByParentId([AppParameter]string param)
        {
            return HubService.GetHubByParentId(param);
        }
    }
}
