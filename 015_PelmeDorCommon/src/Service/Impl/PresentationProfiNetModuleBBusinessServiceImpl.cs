/*
 * Returns the module list from the PresentationProfiNetModuleBService for the given string,
 * passing the JArray back as received.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetModuleBBusinessService",
        Type = typeof(IPresentationProfiNetModuleBBusinessService))]
    public class PresentationProfiNetModuleBBusinessServiceImpl :
        IPresentationProfiNetModuleBBusinessService
    {
        [AppResource("PresentationProfiNetModuleBService")]
        public IPresentationProfiNetModuleBService ModuleService;

        /// <summary>
        /// Whatever the service returns, including null, reaches the caller unchanged.
        /// </summary>
        public JArray GetModuleList(string param)
        {
            return ModuleService.GetModuleList(param);
        }
    }
}
