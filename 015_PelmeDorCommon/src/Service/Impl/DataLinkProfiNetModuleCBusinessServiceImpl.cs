/*
 * Passes add-module requests straight to the DataLinkProfiNetModuleCService and returns its string
 * result as is.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetModuleCBusinessService",
        Type = typeof(IDataLinkProfiNetModuleCBusinessService))]
    public class DataLinkProfiNetModuleCBusinessServiceImpl :
        IDataLinkProfiNetModuleCBusinessService
    {
        /// <summary>
        /// Public and never set in this class, so it must be assigned before AddModule runs.
        /// </summary>
        [AppResource("DataLinkProfiNetModuleCService")]
        public IDataLinkProfiNetModuleCService ModuleService;

        public string AddModule(JToken param)
        {
            return ModuleService.AddModule(param);
        }
    }
}
