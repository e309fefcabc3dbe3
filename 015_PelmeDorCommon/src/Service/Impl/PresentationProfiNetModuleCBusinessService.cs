/*
 * Fetches one module token from the PresentationProfiNetModuleCService for the given string and
 * returns it without inspection.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetModuleCBusinessService",
        Type = typeof(IPresentationProfiNetModuleCBusinessService))]
    public class PresentationProfiNetModuleCBusinessService :
        IPresentationProfiNetModuleCBusinessService
    {
        /// <summary>
        /// Public and never set in this class, so it must be assigned before GetModule is called.
        /// </summary>
        [AppResource("PresentationProfiNetModuleCService")]
        public IPresentationProfiNetModuleCService ModuleService;

        public JToken GetModule(string param)
        {
            return ModuleService.GetModule(param);
        }
    }
}
