/*
 * Returns the JToken the injected service yields for a string parameter, without changing the
 * parameter or the result.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet")]
    public class PresentationProfiNetModuleCBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("PresentationProfiNetModuleCBusinessService")]
        public IPresentationProfiNetModuleCBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// The service field is not assigned in this class; if null at call time, GetModule throws
        /// NullReferenceException.
        /// </summary>
        [AppUri("GetModule")]
        public JToken GetModule([AppParameter]string param)
        {
            return ModuleService.GetModule(param);
        }

        #endregion
    }
}
