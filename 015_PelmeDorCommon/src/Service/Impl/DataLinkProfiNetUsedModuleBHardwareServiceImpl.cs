/*
 * Turns a used GSD module record into a fully expanded one in two steps. The used module A service
 * first returns a copy tagged with TGSDId and IsFixed false. That copy then goes to the data link
 * module A service, which attaches the system sub-module hub and the sub-module list. Null is
 * returned when the first step gives null.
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
    /// PROFINET数据链路已用模块B硬件服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetUsedModuleBHardwareService", Type = typeof(IDataLinkProfiNetUsedModuleBHardwareService))]
    public class DataLinkProfiNetUsedModuleBHardwareServiceImpl: IDataLinkProfiNetUsedModuleBHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 依赖注入

        /// <summary>
        /// PROFINET数据链路模块A硬件服务
        /// </summary>
        [AppResource(DataLinkProfiNetModuleAHardwareService.NAME)]
        public IDataLinkProfiNetModuleAHardwareService ModuleService;

        /// <summary>
        /// PROFINET数据链路已用模块A硬件服务
        /// </summary>
        [AppResource(DataLinkProfiNetUsedModuleAHardwareService.NAME)]
        public IDataLinkProfiNetUsedModuleAHardwareService UsedModuleService;
        #endregion

        #region 公有方法
        /// <summary>
        /// 业务：获取已用模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET已用模块...");
            // Stays null unless the marking step returns a token.
            JToken parentJToken = null;

            JToken usedModuleJToken = UsedModuleService.GetModule(param);
            if (usedModuleJToken != null)
            {
                parentJToken = ModuleService.GetModule(usedModuleJToken);
            }

            log.Debug("获取完成");

            return parentJToken;
        }
        #endregion
    }
}
