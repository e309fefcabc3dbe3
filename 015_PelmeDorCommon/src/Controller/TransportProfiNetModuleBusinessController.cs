/*
 * Forwards a module update, as a JToken, to the injected module service and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet")]
    public class TransportProfiNetModuleBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetModuleBusinessService")]
        public ITransportProfiNetModuleBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// Same method name as the port sub-module and sub-module updates; only the controller path
        /// tells them apart.
        /// </summary>
        [AppUri("UpdateModule")]
        public void UpdateModule([AppParameter]JToken param)
        {
            ModuleService.UpdateModule(param);
        }

        #endregion
    }
}
