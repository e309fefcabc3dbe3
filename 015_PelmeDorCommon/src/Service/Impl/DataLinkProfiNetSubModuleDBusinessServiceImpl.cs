/*
 * Deletes a submodule by handing the string argument to the DataLinkProfiNetSubModuleDService,
 * adding no checks or logging.
 */
using Mimevan.Tools.Bus.Local;

using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModuleDBusinessService",
        Type = typeof(IDataLinkProfiNetSubModuleDBusinessService))]
    public class DataLinkProfiNetSubModuleDBusinessServiceImpl :
        IDataLinkProfiNetSubModuleDBusinessService
    {
        /// <summary>
        /// Public and set from outside, since this class never assigns it.
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleDService")]
        public IDataLinkProfiNetSubModuleDService ModuleService;

        public void DeleteModule(string param)
        {
            ModuleService.DeleteModule(param);
        }

    }
}
