/*
 * Adds a submodule by forwarding the JSON description to the DataLinkProfiNetSubModuleCService and
 * returning its string result.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModuleCBusinessService",
        Type = typeof(IDataLinkProfiNetSubModuleCBusinessService))]
    public class DataLinkProfiNetSubModuleCBusinessServiceImpl :
        IDataLinkProfiNetSubModuleCBusinessService
    {
        [AppResource("DataLinkProfiNetSubModuleCService")]
        public IDataLinkProfiNetSubModuleCService ModuleService;

        /// <summary>
        /// The token is passed on without a copy, so the service works on the caller's object.
        /// </summary>
        public string AddModule(JToken param)
        {
            return ModuleService.AddModule(param);
        }
    }
}
