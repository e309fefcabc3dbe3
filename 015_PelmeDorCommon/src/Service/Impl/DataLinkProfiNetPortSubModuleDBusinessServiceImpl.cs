/*
 * Deletes a port submodule by passing the string argument to the
 * DataLinkProfiNetPortSubModuleDService, with no checks or logging of its own.
 */
using Mimevan.Tools.Bus.Local;

using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPortSubModuleDBusinessService",
        Type = typeof(IDataLinkProfiNetPortSubModuleDBusinessService))]
    public class DataLinkProfiNetPortSubModuleDBusinessServiceImpl :
        IDataLinkProfiNetPortSubModuleDBusinessService
    {
        /// <summary>
        /// Must be set before DeleteModule is called, because this class never assigns it.
        /// </summary>
        [AppResource("DataLinkProfiNetPortSubModuleDService")]
        public IDataLinkProfiNetPortSubModuleDService ModuleService;

        public void DeleteModule(string param)
        {
            ModuleService.DeleteModule(param);
        }
    }
}
