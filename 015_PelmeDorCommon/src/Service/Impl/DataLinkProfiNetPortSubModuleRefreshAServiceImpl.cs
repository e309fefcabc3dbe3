/*
 * Routes a PROFINET port sub-module refresh by the module's IsVirtual flag. UpdateModule passes
 * the same two arguments unchanged to either the virtual or the physical port sub-module refresh
 * service, and does no work of its own.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>  
    /// PROFINET端口子模块的刷新实现
    /// </summary>  
    [AppService(Name = "DataLinkProfiNetPortSubModuleRefreshAService", Type = typeof(IDataLinkProfiNetPortSubModuleRefreshAService))]
    public class DataLinkProfiNetPortSubModuleRefreshAServiceImpl : IDataLinkProfiNetPortSubModuleRefreshAService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// PROFINET虚拟端口子模块刷新
        /// </summary>
        [AppResource("DataLinkProfiNetVirtualPortSubModuleRefreshAService")]
        public IDataLinkProfiNetVirtualPortSubModuleRefreshAService VirtualModuleService;
        /// <summary>
        /// PROFINET物理端口子模块刷新
        /// </summary>
        [AppResource("DataLinkProfiNetPhysicalPortSubModuleRefreshAService")]
        public IDataLinkProfiNetPhysicalPortSubModuleRefreshAService PhysicalModuleService;

        /// <summary>
        /// 修改PROFINET端口子模块
        /// </summary>
        /// <param name="updateModuleParam">模块修改参数</param>
        /// <param name="moduleJToken">导向头模块修改所需的信息</param>
        public void UpdateModule(JToken updateModuleParam, JToken moduleJToken)
        {
            log.Debug("修改PROFINET端口子模块...");

            // Value<bool> gives false for a missing IsVirtual key, so a module without the flag
            // takes the physical branch.
            bool isVirtual = moduleJToken.Value<bool>("IsVirtual");

            // 虚拟端口子模块执行部分
            if (isVirtual)
            {
                // Exactly one of the two services runs for each module.
                VirtualModuleService.UpdateModule(updateModuleParam, moduleJToken);
            }
            // 物理端口子模块执行部分
            else
            {
                PhysicalModuleService.UpdateModule(updateModuleParam, moduleJToken);
            }

            log.Debug("修改完成");
        }
    }
}
