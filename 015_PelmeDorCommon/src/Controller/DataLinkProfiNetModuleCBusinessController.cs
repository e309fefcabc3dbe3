/*
 * Forwards an add-module request, given as a JSON token, unchanged to the injected module service
 * and returns that service's string as is.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet")]
    public class DataLinkProfiNetModuleCBusinessController
    {
        /// <summary>
        /// Not assigned in this class; if still null when a call arrives, the call throws
        /// NullReferenceException.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("DataLinkProfiNetModuleCBusinessService")]
        public IDataLinkProfiNetModuleCBusinessService ModuleService;

        #region Business API

        [AppUri("AddModule")]
        public string AddModule([AppParameter]JToken param)
        {
            return ModuleService.AddModule(param);
        }

        #endregion
    }
}
