/*
 * Passes port submodule updates to the TransportProfiNetPortSubModuleService, handing on the
 * caller's token object without a copy.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetPortSubModuleBusinessService",
        Type = typeof(ITransportProfiNetPortSubModuleBusinessService))]
    public class TransportProfiNetPortSubModuleBusinessServiceImpl :
        ITransportProfiNetPortSubModuleBusinessService
    {
        [AppResource("TransportProfiNetPortSubModuleService")]
        public ITransportProfiNetPortSubModuleService ModuleService;

        /// <summary>
        /// Returns nothing, and exceptions from the service are not caught here.
        /// </summary>
        public void UpdateModule(JToken param)
        {
            ModuleService.UpdateModule(param);
        }
    }
}
