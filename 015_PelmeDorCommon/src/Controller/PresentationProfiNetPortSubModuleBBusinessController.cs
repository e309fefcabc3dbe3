/*
 * Returns the JArray the injected port sub-module service builds for a string parameter, passing
 * both through unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Port/Sub")]
    public class PresentationProfiNetPortSubModuleBBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("PresentationProfiNetPortSubModuleBBusinessService")]
        public IPresentationProfiNetPortSubModuleBBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// Same method name as the module and sub-module list calls; only the
        /// "/Business/ProfiNet/Port/Sub" controller path tells them apart.
        /// </summary>
        [AppUri("GetModuleList")]
        public JArray GetModuleList([AppParameter]string param)
        {
            return ModuleService.GetModuleList(param);
        }

        #endregion
    }
}
