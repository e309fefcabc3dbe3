/*
 * Returns a single submodule token from the PresentationProfiNetSubModuleCService for the given
 * string and does nothing else.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetSubModuleCBusinessService",
        Type = typeof(IPresentationProfiNetSubModuleCBusinessService))]
    public class PresentationProfiNetSubModuleCBusinessService :
        IPresentationProfiNetSubModuleCBusinessService
    {
        /// <summary>
        /// Never assigned in this class, so GetModule needs it set first.
        /// </summary>
        [AppResource("PresentationProfiNetSubModuleCService")]
        public IPresentationProfiNetSubModuleCService ModuleService;

        public JToken GetModule(string param)
        {
            return ModuleService.GetModule(param);
        }
    }
}
