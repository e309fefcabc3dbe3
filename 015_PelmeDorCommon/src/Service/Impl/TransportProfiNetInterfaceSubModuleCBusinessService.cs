/*
 * Returns one interface submodule token for the given string, taken from the
 * TransportProfiNetInterfaceSubModuleCService with no processing.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetInterfaceSubModuleCBusinessService",
        Type = typeof(ITransportProfiNetInterfaceSubModuleCBusinessService))]
    public class TransportProfiNetInterfaceSubModuleCBusinessService :
        ITransportProfiNetInterfaceSubModuleCBusinessService
    {
        [AppResource("TransportProfiNetInterfaceSubModuleCService")]
        public ITransportProfiNetInterfaceSubModuleCService ModuleService;

        /// <summary>
        /// A null token from the service reaches the caller as null, and nothing is caught.
        /// </summary>
        public JToken GetModule(string param)
        {
            return ModuleService.GetModule(param);
        }
    }
}
