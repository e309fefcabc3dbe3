/*
 * Routes a submodule update to the virtual or the physical submodule service according to the
 * module's IsVirtual flag. Both services receive the same two tokens unchanged, and exactly one of
 * them is called for each module.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 数据链路层PROFINET子模块刷新A服务
    /// </summary>
    [AppService(Name = "DataLinkProfiNetSubModuleRefreshAService", Type = typeof(IDataLinkProfiNetSubModuleRefreshAService))]
    public class DataLinkProfiNetSubModuleRefreshAServiceImpl : IDataLinkProfiNetSubModuleRefreshAService
    {
        /// <summary>
        /// 虚拟PROFINET子模块刷新服务
        /// </summary>
        [AppResource("DataLinkProfiNetVirtualSubModuleRefreshAService")]
        public IDataLinkProfiNetVirtualSubModuleRefreshAService VirtualModuleService;
        /// <summary>
        /// 物理PROFINET子模块刷新服务
        /// </summary>
        [AppResource("DataLinkProfiNetPhysicalSubModuleRefreshAService")]
        public IDataLinkProfiNetPhysicalSubModuleRefreshAService PhysicalModuleService;

        /// <summary>
        /// 修改模块
        /// </summary>
        /// <param name="updateModuleParam">{ParentId, Name, Description}</param>
        /// <param name="moduleJToken">{Id, IsVirtual}</param>
        public void UpdateModule(JToken updateModuleParam, JToken moduleJToken)
        {
            log.Debug("修改PROFINET子模块...");
            // Value<bool> reads a missing or null IsVirtual as false, so such a module takes the
            // physical path.
            bool isVirtual = moduleJToken.Value<bool>("IsVirtual");
            if (isVirtual)
            {
                VirtualModuleService.
                    UpdateModule(updateModuleParam, moduleJToken);
            }
            else
            {
                // The physical service builds the name from the slot position and then refreshes
                // the hub under the module.
                PhysicalModuleService.
                    UpdateModule(updateModuleParam, moduleJToken);
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
