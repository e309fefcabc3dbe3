/*
 * Routes a port submodule add to the virtual or the physical add service according to the
 * IsVirtual flag in the module token. Both tokens are passed through unchanged, and the method
 * returns whatever id the chosen service returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPortSubModuleAService", Type = typeof(IDataLinkProfiNetPortSubModuleAService))]
    public class DataLinkProfiNetPortSubModuleAServiceImpl : IDataLinkProfiNetPortSubModuleAService
    {
        [AppResource("DataLinkProfiNetVirtualPortSubModuleAService")]
        public IDataLinkProfiNetVirtualPortSubModuleAService VirtualModuleService;

        [AppResource("DataLinkProfiNetPhysicalPortSubModuleAService")]
        public IDataLinkProfiNetPhysicalPortSubModuleAService PhysicalModuleService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public string AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            log.Debug("添加PROFINET端口子模块...");

            string moduleId = null;

            // A missing IsVirtual key reads as false, so such modules take the physical path.
            bool isVirtual = moduleJToken.Value<bool>("IsVirtual");

            if (isVirtual)
            {
                moduleId = VirtualModuleService.AddModule(addModuleParam, moduleJToken);
            }
            else
            {
                moduleId = PhysicalModuleService.AddModule(addModuleParam, moduleJToken);
            }

            log.Debug("添加完成");

            return moduleId;
        }
    }
}
