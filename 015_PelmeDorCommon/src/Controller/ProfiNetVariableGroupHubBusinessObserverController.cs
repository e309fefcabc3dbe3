/*
 * Forwards a parent-id update for a variable group hub, as a JToken, to the injected observer
 * service and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/Observer/ProfiNet/Variable/Group")]
    public class ProfiNetVariableGroupHubBusinessObserverController
    {
        [Mimevan.Tools.App.Local.AppResource("ProfiNetVariableGroupHubBusinessObserverService")]
        public IProfiNetVariableGroupHubBusinessObserverService HubService;

        #region Business API

        /// <summary>
        /// The exposed name is "UpdateHubParentId", while the service method called is
        /// UpdateHubByParentId.
        /// </summary>
        [AppUri("UpdateHubParentId")]
        public void UpdateHubParentId([AppParameter]JToken param)
        {
            HubService.UpdateHubByParentId(param);
        }

        #endregion
    }
}
