/*
 * Builds a virtual port submodule by chaining two injected services. The virtual port A service
 * first clones the record with the virtual, fixed port defaults and PositionName. The port
 * submodule A service then receives that copy. A null from the first step skips the second;
 * otherwise the second service's result, possibly null, is returned.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET虚拟端口子模块B硬件服务-Impl
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVirtualPortSubModuleBHardwareService", Type = typeof(IDataLinkProfiNetVirtualPortSubModuleBHardwareService))]
    public class DataLinkProfiNetVirtualPortSubModuleBHardwareServiceImpl : IDataLinkProfiNetVirtualPortSubModuleBHardwareService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET端口子模块A硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetPortSubModuleAHardwareService")]
        public IDataLinkProfiNetPortSubModuleAHardwareService ModuleService;

        /// <summary>
        /// PROFINET虚拟端口子模块A硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetVirtualPortSubModuleAHardwareService")]
        public IDataLinkProfiNetVirtualPortSubModuleAHardwareService VirtualModuleService;

        /// <summary>
        /// 获取PROFINET虚拟端口子模块
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>PROFINET虚拟端口子模块，没有则返回null</returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET虚拟端口子模块...");

            JToken module = null;
            // The port A service is given the already-defaulted copy. Anything it reads of
            // TransmissionRate, IsVirtual or PositionName therefore holds the values set by the
            // first step, not the raw input.
            var tempJToken = VirtualModuleService.GetModule(param);
            if (tempJToken == null)
            {
                goto Return;
            }
            module = ModuleService.GetModule(tempJToken);
        Return:
            log.Debug("获取完成");
            return module;
        }
    }
}
