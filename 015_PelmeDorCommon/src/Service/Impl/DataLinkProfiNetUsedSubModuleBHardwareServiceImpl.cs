/*
 * Builds a used submodule by chaining two injected services. The used A service first clones the
 * record and marks it used, non-virtual and non-fixed. The submodule A service then receives that
 * marked copy. A null from the first step skips the second and returns null; otherwise the second
 * service's result, which may itself be null, is returned.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET已用子模块B硬件服务-Impl
    /// </summary>
    [AppService(Name = "DataLinkProfiNetUsedSubModuleBHardwareService", Type = typeof(IDataLinkProfiNetUsedSubModuleBHardwareService))]
    public class DataLinkProfiNetUsedSubModuleBHardwareServiceImpl : IDataLinkProfiNetUsedSubModuleBHardwareService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET子模块A硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleAHardwareService")]
        public IDataLinkProfiNetSubModuleAHardwareService ModuleService;

        /// <summary>
        /// PROFINET已用子模块A硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetUsedSubModuleAHardwareService")]
        public IDataLinkProfiNetUsedSubModuleAHardwareService UsedModuleService;

        /// <summary>
        /// 获取PROFINET已用子模块
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>PROFINET已用子模块，没有则返回null</returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET已用子模块...");

            JToken module = null;
            // The submodule A service receives the marked copy, not the raw param, so TGSDId,
            // IsVirtual and IsFixed are already set when it runs.
            var tempJToken = UsedModuleService.GetModule(param);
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
