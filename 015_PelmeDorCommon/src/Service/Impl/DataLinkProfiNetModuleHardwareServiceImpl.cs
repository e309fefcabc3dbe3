/*
 * Builds a project's full PROFINET module list by joining fixed modules from the fixed module D
 * service with used modules from the used module D service, both called with the same string
 * parameter. Fixed modules come before used ones, and each item is deep-copied into a new array. A
 * null or empty result from one service is skipped, and null is returned only when both give
 * nothing.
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
    /// PROFINET数据链路模块硬件服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModuleHardwareService", Type = typeof(IDataLinkProfiNetModuleHardwareService))]
    public class DataLinkProfiNetModuleHardwareServiceImpl: IDataLinkProfiNetModuleHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 依赖注入

        /// <summary>
        /// 客户端事件服务器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET数据链路固定模块D硬件服务
        /// </summary>
        [AppResource(DataLinkProfiNetFixedModuleDHardwareService.NAME)]
        public IDataLinkProfiNetFixedModuleDHardwareService FixedModuleService;

        /// <summary>
        /// PROFINET数据链路已用模块D硬件服务
        /// </summary>
        [AppResource(DataLinkProfiNetUsedModuleDHardwareService.NAME)]
        public IDataLinkProfiNetUsedModuleDHardwareService UsedModuleService;
        #endregion

        #region 公有方法

        /// <summary>
        /// 业务：获取PROFINET模块列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET模块列表...");
            // Starts as an empty array so that either source can add to it on its own.
            JArray parentJArray = new JArray();

            JArray fixedModuleJArray = FixedModuleService.GetModuleList(param);
            if (fixedModuleJArray != null && fixedModuleJArray.Count > 0)
            {
                foreach (JToken fixedModuleJToken in fixedModuleJArray)
                {
                    JToken parentJToken = fixedModuleJToken.DeepClone();
                    parentJArray.Add(parentJToken);
                }
            }
            // Called even when the fixed list was null or empty, so a failure on one side does not
            // hide the other side's modules.
            JArray usedModuleJArray = UsedModuleService.GetModuleList(param);
            if (usedModuleJArray != null && usedModuleJArray.Count > 0)
            {
                foreach (JToken usedModuleJToken in usedModuleJArray)
                {
                    JToken parentJToken = usedModuleJToken.DeepClone();
                    parentJArray.Add(parentJToken);
                }
            }

            log.Debug("获取完成");

            if (parentJArray != null && parentJArray.Count > 0)
            {
                return parentJArray;
            }
            return null;
        }
        #endregion
    }
}
