/*
 * Returns the module list the injected service builds for a string parameter, passing both the
 * parameter and the resulting JArray through unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet")]
    public class PresentationProfiNetModuleBBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("PresentationProfiNetModuleBBusinessService")]
        public IPresentationProfiNetModuleBBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// Exposed as "GetModuleList" under "/Business/ProfiNet", next to GetModule, whose result
        /// is a JToken rather than a JArray.
        /// </summary>
        [AppUri("GetModuleList")]
        public JArray GetModuleList([AppParameter]string param)
        {
            return ModuleService.GetModuleList(param);
        }

        #endregion
    }
}
