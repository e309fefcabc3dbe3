/*
 * Combines the module A and module B services to list the positions where a module can actually be
 * placed. It first fetches the free positions under ParentId, then the allowed slot list for the
 * GSD module, and passes both arrays to the injected position filter. Each step runs only if the
 * one before it returned a non-empty array, and the method returns null whenever nothing is left.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// PROFINET模块C位置配置服务实现
    /// </summary>
    [AppService(Name = "ProfiNetModuleCPositionConfigService", Type = typeof(IProfiNetModuleCPositionConfigService))]
    public class ProfiNetModuleCPositionConfigServiceImpl : IProfiNetModuleCPositionConfigService {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET模块A位置配置服务
        /// </summary>
        [AppResource("ProfiNetModuleAPositionConfigService")]
        public IProfiNetModuleAPositionConfigService ModuleAPositionService;

        /// <summary>
        /// PROFINET模块B位置配置服务
        /// </summary>
        [AppResource("ProfiNetModuleBPositionConfigService")]
        public IProfiNetModuleBPositionConfigService ModuleBPositionService;

        /// <summary>
        /// PROFINET模块位置过滤器
        /// </summary>
        [AppResource("ProfiNetModulePositionFilter")]
        public IProfiNetModulePositionFilter PositionFilter;

        /// <summary>
        /// 获取可用的PROFINET模块位置列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>可用的PROFINET模块位置列表</returns>
        public JArray GetFreePositionList(JToken param) {
            log.Debug("获取可用的PROFINET模块位置列表...");

            JArray filterJArray = null;

            // All three keys are read from param; a missing key gives null, which is passed on
            // unchanged to the services below.
            string parentId = param.Value<string>("ParentId");
            string tGSDId = param.Value<string>("TGSDId");
            string gsdId = param.Value<string>("GSDId");

            JArray moduleAPositionJArray = this.ModuleAPositionService.GetFreePositionList(parentId);
            if (moduleAPositionJArray != null && moduleAPositionJArray.Count > 0) {
                // Module B expects the keys ParentId and GSDId, so the TGSDId value is sent under
                // the ParentId key.
                JToken requestParamJToken = new JObject();
                requestParamJToken["ParentId"] = tGSDId;
                requestParamJToken["GSDId"] = gsdId;
                JArray moduleBSlotJArray = this.ModuleBPositionService.GetSlotList(requestParamJToken);
                if (moduleBSlotJArray != null && moduleBSlotJArray.Count > 0) {
                    // The filter gets the free positions first and the allowed slots second; its
                    // result is the only value this method can return.
                    filterJArray = this.PositionFilter.FilterFreePositionList(moduleAPositionJArray, moduleBSlotJArray);
                }
            }
            log.Debug("获取完成");
            JArray result = null;
            if (filterJArray != null && filterJArray.Count > 0) { // 返回的默认值是一个空的JArray，相当于什么也没有。也可能是null，相当于也没有
                result = filterJArray; // 返回实际的值
            }
            return result;
        }
    }
}
