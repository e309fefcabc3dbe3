/*
 * Returns a single port submodule token from the PresentationProfiNetPortSubModuleCService for the
 * given string, with no processing in between.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetPortSubModuleCBusinessService",
        Type = typeof(IPresentationProfiNetPortSubModuleCBusinessService))]
    public class PresentationProfiNetPortSubModuleCBusinessService :
        IPresentationProfiNetPortSubModuleCBusinessService
    {
        /// <summary>
        /// Must be set from outside before GetModule runs, because this class never assigns it.
        /// </summary>
        [AppResource("PresentationProfiNetPortSubModuleCService")]
        public IPresentationProfiNetPortSubModuleCService ModuleService;

        public JToken GetModule(string param)
        {
            return ModuleService.GetModule(param);
        }
    }
}
