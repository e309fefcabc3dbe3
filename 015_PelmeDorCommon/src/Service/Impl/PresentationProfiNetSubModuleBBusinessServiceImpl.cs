/*
 * Gets the submodule list for the given string from the PresentationProfiNetSubModuleBService and
 * returns it as received.
 */
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;
using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetSubModuleBBusinessService",
        Type = typeof(IPresentationProfiNetSubModuleBBusinessService))]
    public class PresentationProfiNetSubModuleBBusinessServiceImpl :
        IPresentationProfiNetSubModuleBBusinessService
    {
        [AppResource("PresentationProfiNetSubModuleBService")]
        public IPresentationProfiNetSubModuleBService ModuleService;

        /// <summary>
        /// A null or empty JArray from the service is passed back the same way, with no handling
        /// here.
        /// </summary>
        public JArray GetModuleList(string param)
        {
            return ModuleService.GetModuleList(param);
        }
    }
}
