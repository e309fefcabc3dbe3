/*
 * Forwards module updates to the TransportProfiNetModuleService, passing the caller's JSON token
 * itself rather than a copy.
 */
using Mimevan.Tools.Bus.Local;

using System;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetModuleBusinessService",
        Type = typeof(ITransportProfiNetModuleBusinessService))]
    public class TransportProfiNetModuleBusinessServiceImpl :
        ITransportProfiNetModuleBusinessService
    {
        /// <summary>
        /// Must be set from outside before UpdateModule is called.
        /// </summary>
        [AppResource("TransportProfiNetModuleService")]
        public ITransportProfiNetModuleService ModuleService;

        public void UpdateModule(JToken param)
        {
            ModuleService.UpdateModule(param);
        }
    }
}
