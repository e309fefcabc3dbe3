/*
 * Returns the JToken the injected port sub-module service yields for a string parameter, with no
 * checks or changes in between.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Port/Sub")]
    public class PresentationProfiNetPortSubModuleCBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("PresentationProfiNetPortSubModuleCBusinessService")]
        public IPresentationProfiNetPortSubModuleCBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// Pairs with GetModuleList on the same path: that call yields a JArray, this one a JToken.
        /// </summary>
        [AppUri("GetModule")]
        public JToken GetModule([AppParameter]string param)
        {
            return ModuleService.GetModule(param);
        }

        #endregion
    }
}
