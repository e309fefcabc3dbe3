/*
 * Returns the JArray the injected interface sub-module service builds for a string parameter,
 * unchanged in both directions.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Interface/Sub")]
    public class TransportProfiNetInterfaceSubModuleBBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetInterfaceSubModuleBBusinessService")]
        public ITransportProfiNetInterfaceSubModuleBBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// Same name as the other GetModuleList calls; the "/Business/ProfiNet/Interface/Sub" path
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
