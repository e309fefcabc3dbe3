/*
 * Routes a port submodule delete to the virtual or the physical delete service according to the
 * IsVirtual flag in the token. The same token is then passed on unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPortSubModuleBService", Type = typeof(IDataLinkProfiNetPortSubModuleBService))]
    public class DataLinkProfiNetPortSubModuleBServiceImpl : IDataLinkProfiNetPortSubModuleBService
    {
        [AppResource("DataLinkProfiNetVirtualPortSubModuleBService")]
        public IDataLinkProfiNetVirtualPortSubModuleBService VirtualModuleService;

        [AppResource("DataLinkProfiNetPhysicalPortSubModuleBService")]
        public IDataLinkProfiNetPhysicalPortSubModuleBService PhysicalModuleService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void DeleteModule(JToken param)
        {
            log.Debug("删除PROFINET端口子模块...");

            // A missing IsVirtual key reads as false and sends the request to the physical
            // service, which reads Id and ParentId from this token.
            bool isVirtual = param.Value<bool>("IsVirtual");

            if (isVirtual)
            {
                VirtualModuleService.DeleteModule(param);
            }
            else
            {
                PhysicalModuleService.DeleteModule(param);
            }

            log.Debug("删除完成");
        }
    }
}
