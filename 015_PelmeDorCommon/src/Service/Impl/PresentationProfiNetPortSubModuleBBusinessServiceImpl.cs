/*
 * Gets the port submodule list from the PresentationProfiNetPortSubModuleBService for the given
 * string and returns that JArray directly.
 */
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetPortSubModuleBBusinessService",
        Type = typeof(IPresentationProfiNetPortSubModuleBBusinessService))]
    public class PresentationProfiNetPortSubModuleBBusinessServiceImpl :
        IPresentationProfiNetPortSubModuleBBusinessService
    {
        [AppResource("PresentationProfiNetPortSubModuleBService")]
        public IPresentationProfiNetPortSubModuleBService ModuleService;

        /// <summary>
        /// No null check or logging happens here, so a null list from the service comes back as
        /// null.
        /// </summary>
        public JArray GetModuleList(string param)
        {
            return ModuleService.GetModuleList(param);
        }
    }
}
