/*
 * Gets the interface submodule list for the given string from the
 * TransportProfiNetInterfaceSubModuleBService and returns that JArray directly.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetInterfaceSubModuleBBusinessService",
        Type = typeof(ITransportProfiNetInterfaceSubModuleBBusinessService))]
    public class TransportProfiNetInterfaceSubModuleBBusinessServiceImpl :
        ITransportProfiNetInterfaceSubModuleBBusinessService
    {
        /// <summary>
        /// Public and not assigned here; GetModuleList dereferences it without a null check.
        /// </summary>
        [AppResource("TransportProfiNetInterfaceSubModuleBService")]
        public ITransportProfiNetInterfaceSubModuleBService ModuleService;

        public JArray GetModuleList(string param)
        {
            return ModuleService.GetModuleList(param);
        }
    }
}
