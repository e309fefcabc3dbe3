/*
 * Hands a module description to the DataLinkProfiNetPortSubModuleCService and returns whatever
 * string it gives back, adding no checks.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPortSubModuleCBusinessService",
        Type = typeof(IDataLinkProfiNetPortSubModuleCBusinessService))]
    public class DataLinkProfiNetPortSubModuleCBusinessServiceImpl :
        IDataLinkProfiNetPortSubModuleCBusinessService
    {
        /// <summary>
        /// Never assigned in this class; AddModule dereferences it directly, so it must be set
        /// first.
        /// </summary>
        [AppResource("DataLinkProfiNetPortSubModuleCService")]
        public IDataLinkProfiNetPortSubModuleCService ModuleService;

        public string AddModule(JToken param)
        {
            return ModuleService.AddModule(param);
        }
    }
}
