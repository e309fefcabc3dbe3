/*
 * Builds a fixed list of PROFINET update time choices without calling any other service. Ten
 * entries are added in rising order, each a power of two from 1 to 512 written with three decimal
 * places. Each entry carries the same string as Name and Value, plus a zero-based OrderNumber.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// PROFINET更新时间配置服务实现
    /// </summary>
    [AppService(Name = "ProfiNetUpdateTimeConfigService", Type = typeof(IProfiNetUpdateTimeConfigService))]
    public class ProfiNetUpdateTimeConfigServiceImpl : IProfiNetUpdateTimeConfigService {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取PROFINET更新时间列表
        /// </summary>
        /// <returns>PROFINET更新时间列表</returns>
        public JArray GetUpdateTimeList() {
            log.Debug("获取PROFINET更新时间列表...");
            // A new array is built on every call, so callers may change the returned list without
            // affecting later calls.
            JArray updateTimes = new JArray();
            JToken updateTime1 = new JObject();
            // The values are literal strings, so the three decimals are part of each Value and not
            // produced by number formatting.
            updateTime1["Name"] = "1.000";
            updateTime1["Value"] = "1.000";
            // OrderNumber goes up by one per entry and matches each value's place in the list,
            // from 0 for 1.000 to 9 for 512.000.
            updateTime1["OrderNumber"] = 0;
            updateTimes.Add(updateTime1);

            JToken updateTime2 = new JObject();
            updateTime2["Name"] = "2.000";
            updateTime2["Value"] = "2.000";
            updateTime2["OrderNumber"] = 1;
            updateTimes.Add(updateTime2);

            JToken updateTime4 = new JObject();
            updateTime4["Name"] = "4.000";
            updateTime4["Value"] = "4.000";
            updateTime4["OrderNumber"] = 2;
            updateTimes.Add(updateTime4);

            JToken updateTime8 = new JObject();
            updateTime8["Name"] = "8.000";
            updateTime8["Value"] = "8.000";
            updateTime8["OrderNumber"] = 3;
            updateTimes.Add(updateTime8);

            JToken updateTime16 = new JObject();
            updateTime16["Name"] = "16.000";
            updateTime16["Value"] = "16.000";
            updateTime16["OrderNumber"] = 4;
            updateTimes.Add(updateTime16);

            JToken updateTime32 = new JObject();
            updateTime32["Name"] = "32.000";
            updateTime32["Value"] = "32.000";
            updateTime32["OrderNumber"] = 5;
            updateTimes.Add(updateTime32);

            JToken updateTime64 = new JObject();
            updateTime64["Name"] = "64.000";
            updateTime64["Value"] = "64.000";
            updateTime64["OrderNumber"] = 6;
            updateTimes.Add(updateTime64);

            JToken updateTime128 = new JObject();
            updateTime128["Name"] = "128.000";
            updateTime128["Value"] = "128.000";
            updateTime128["OrderNumber"] = 7;
            updateTimes.Add(updateTime128);

            JToken updateTime256 = new JObject();
            updateTime256["Name"] = "256.000";
            updateTime256["Value"] = "256.000";
            updateTime256["OrderNumber"] = 8;
            updateTimes.Add(updateTime256);

            // 512.000 is the last and largest entry; a new entry after it needs OrderNumber 10 to
            // keep the sequence unbroken.
            JToken updateTime512 = new JObject();
            updateTime512["Name"] = "512.000";
            updateTime512["Value"] = "512.000";
            updateTime512["OrderNumber"] = 9;
            updateTimes.Add(updateTime512);

            log.Debug("获取完成");
            return updateTimes;
        }
    }
}
