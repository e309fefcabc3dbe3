/*
 * Forwards a port sub-module update, as a JToken, to the injected service and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Port/Sub")]
    public class TransportProfiNetPortSubModuleBusinessController
    {
        /// <summary>
        /// Must be set from the named resource before UpdateModule runs, or the call throws
        /// NullReferenceException.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetPortSubModuleBusinessService")]
        public ITransportProfiNetPortSubModuleBusinessService ModuleService;

        #region Business API

        [AppUri("UpdateModule")]
        public void UpdateModule([AppParameter]JToken param)
        {
            ModuleService.UpdateModule(param);
        }

        #endregion
    }
}
