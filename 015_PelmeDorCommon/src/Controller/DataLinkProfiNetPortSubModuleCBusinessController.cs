/*
 * Forwards an add request for a port sub-module, as a JSON token, unchanged to the injected
 * service and returns that service's string result.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Port/Sub")]
    public class DataLinkProfiNetPortSubModuleCBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("DataLinkProfiNetPortSubModuleCBusinessService")]
        public IDataLinkProfiNetPortSubModuleCBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// Same method name as the module controller's AddModule; only the
        /// "/Business/ProfiNet/Port/Sub" controller path tells the two apart.
        /// </summary>
        [AppUri("AddModule")]
        public string AddModule([AppParameter]JToken param)
        {
            return ModuleService.AddModule(param);
        }

        #endregion
    }
}
