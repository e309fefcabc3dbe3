/*
 * Builds a fixed list of PROFINET update cycle choices, one entry for each whole number from 3 to
 * 255, without calling any other service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// PROFINET更新周期配置服务实现
    /// </summary>
    [AppService(Name = "ProfiNetUpdateCycleConfigService", Type = typeof(IProfiNetUpdateCycleConfigService))]
    public class ProfiNetUpdateCycleConfigServiceImpl : IProfiNetUpdateCycleConfigService {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取PROFINET更新周期列表
        /// </summary>
        /// <returns>PROFINET更新周期列表</returns>
        public JArray GetCycleList() {
            log.Debug("获取PROFINET更新周期列表...");
            JArray cycles = new JArray();
            int startNumber = 3;
            int endNumber = 255;
            // j runs alongside i from 0, so each entry's OrderNumber is i minus 3: i = 3 gives 0
            // and i = 255 gives 252, for 253 entries in all.
            for (int i = startNumber, j = i - startNumber; i <= endNumber; i++ , j++) {
                string numberStr = i.ToString();
                JToken cycle = new JObject();
                // Name and Value hold the same decimal string.
                cycle["Name"] = numberStr;
                cycle["Value"] = numberStr;
                cycle["OrderNumber"] = j;
                cycles.Add(cycle);
            }
            log.Debug("获取完成");
            return cycles;
        }
    }
}
