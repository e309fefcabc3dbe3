/*
 * Forwards module deletion by the given string to the DataLinkProfiNetModuleDService, adding no
 * result or logging.
 */
using Mimevan.Tools.Bus.Local;

using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetModuleDBusinessService",
        Type = typeof(IDataLinkProfiNetModuleDBusinessService))]
    public class DataLinkProfiNetModuleDBusinessServiceImpl :
        IDataLinkProfiNetModuleDBusinessService
    {
        [AppResource("DataLinkProfiNetModuleDService")]
        public IDataLinkProfiNetModuleDService ModuleService;

        /// <summary>
        /// Any exception from the service reaches the caller, since nothing is caught.
        /// </summary>
        public void DeleteModule(string param)
        {
            ModuleService.DeleteModule(param);
        }
    }


}
