/*
 * Forwards UpdateHubByParentId calls to the DataLinkProfiNetVariableGroupHubObserverService,
 * passing the JSON token on as the same object.
 */
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;
using NLog;

using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetVariableGroupHubBusinessObserverService",
        Type = typeof(IProfiNetVariableGroupHubBusinessObserverService))]
    public class ProfiNetVariableGroupHubBusinessObserverServiceImpl :
        IProfiNetVariableGroupHubBusinessObserverService
    {
        /// <summary>
        /// Never assigned in this class, so it must be set before UpdateHubByParentId runs.
        /// </summary>
        [AppResource("DataLinkProfiNetVariableGroupHubObserverService")]
        public IDataLinkProfiNetVariableGroupHubObserverService HubService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Exceptions from the hub service are not caught here and reach the caller.
        /// </summary>
        public void UpdateHubByParentId(JToken param)
        {
            HubService.UpdateHubByParentId(param);
        }
    }
}
