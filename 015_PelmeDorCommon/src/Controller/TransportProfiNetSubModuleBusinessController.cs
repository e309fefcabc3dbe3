/*
 * Forwards a sub-module update, as a JToken, to the injected service and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Sub")]
    public class TransportProfiNetSubModuleBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetSubModuleBusinessService")]
        public ITransportProfiNetSubModuleBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// Sits under "/Business/ProfiNet/Sub" and is kept apart from the same-named update under
        /// "/Business/ProfiNet" only by that path.
        /// </summary>
        [AppUri("UpdateModule")]
        public void UpdateModule([AppParameter]JToken param)
        {
            ModuleService.UpdateModule(param);
        }

        #endregion
    }
}
