/*
 * Returns the JToken the injected interface sub-module service yields for a string parameter, with
 * nothing done in between.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Interface/Sub")]
    public class TransportProfiNetInterfaceSubModuleCBusinessController
    {
        /// <summary>
        /// Never assigned here; a null field at call time makes GetModule throw
        /// NullReferenceException.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetInterfaceSubModuleCBusinessService")]
        public ITransportProfiNetInterfaceSubModuleCBusinessService ModuleService;

        #region Business API

        [AppUri("GetModule")]
        public JToken GetModule([AppParameter]string param)
        {
            return ModuleService.GetModule(param);
        }

        #endregion
    }
}
