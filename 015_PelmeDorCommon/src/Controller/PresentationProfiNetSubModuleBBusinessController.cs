/*
 * Returns the JArray the injected sub-module service builds for a string parameter, without
 * touching parameter or result.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Sub")]
    public class PresentationProfiNetSubModuleBBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("PresentationProfiNetSubModuleBBusinessService")]
        public IPresentationProfiNetSubModuleBBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// Shares its name with the other GetModuleList calls; the "/Business/ProfiNet/Sub" path
        /// keeps it separate.
        /// </summary>
        [AppUri("GetModuleList")]
        public JArray GetModuleList([AppParameter]string param)
        {
            return ModuleService.GetModuleList(param);
        }

        #endregion
    }
}
