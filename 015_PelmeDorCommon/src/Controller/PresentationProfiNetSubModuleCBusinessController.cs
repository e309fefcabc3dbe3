/*
 * Returns the JToken the injected sub-module service yields for a string parameter, unchanged in
 * both directions.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Sub")]
    public class PresentationProfiNetSubModuleCBusinessController
    {
        /// <summary>
        /// Not assigned in this class; a null value at call time makes GetModule throw
        /// NullReferenceException.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("PresentationProfiNetSubModuleCBusinessService")]
        public IPresentationProfiNetSubModuleCBusinessService ModuleService;

        #region Business API

        [AppUri("GetModule")]
        public JToken GetModule([AppParameter]string param)
        {
            return ModuleService.GetModule(param);
        }

        #endregion
    }
}
