/*
 * Forwards an add request for a sub-module, as a JSON token, unchanged to the injected service and
 * returns that service's string.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Sub")]
    public class DataLinkProfiNetSubModuleCBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("DataLinkProfiNetSubModuleCBusinessService")]
        public IDataLinkProfiNetSubModuleCBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// Differs from the port sub-module AddModule only through the "/Business/ProfiNet/Sub"
        /// path, so editing either path can make the two collide.
        /// </summary>
        [AppUri("AddModule")]
        public string AddModule([AppParameter]JToken param)
        {
            return ModuleService.AddModule(param);
        }

        #endregion
    }
}
