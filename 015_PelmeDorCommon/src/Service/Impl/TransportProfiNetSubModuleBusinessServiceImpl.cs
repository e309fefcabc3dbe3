/*
 * Forwards submodule updates to the TransportProfiNetSubModuleService, handing on the caller's
 * token object without a copy.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetSubModuleBusinessService",
        Type = typeof(ITransportProfiNetSubModuleBusinessService))]
    public class TransportProfiNetSubModuleBusinessServiceImpl :
        ITransportProfiNetSubModuleBusinessService
    {
        [AppResource("TransportProfiNetSubModuleService")]
        public ITransportProfiNetSubModuleService ModuleService;

        /// <summary>
        /// No result comes back, and exceptions from the service reach the caller.
        /// </summary>
        public void UpdateModule(JToken param)
        {
            ModuleService.UpdateModule(param);
        }
    }
}
