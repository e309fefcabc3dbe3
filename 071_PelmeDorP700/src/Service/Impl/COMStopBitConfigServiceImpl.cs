/*
 * Supplies the serial-port stop-bit choices 1, 1.5 and 2 as JSON entries with an integer Id and a
 * string Name, created once when the service is constructed. Callers get new JSON objects carrying
 * Id and Name instead of the stored entries, so adding, removing or replacing their properties
 * leaves the catalogue unchanged. Listing returns null when the copy is empty, and lookup by name
 * returns null when nothing matches.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(
        Names = new string[] { "COMStopBitConfigService" },
        Types = new Type[] { typeof(ICOMStopBitConfigService) }
    )]
    public class COMStopBitConfigServiceImpl: ICOMStopBitConfigService
    {
        /* 日志记录器 */
        private static Logger log = LogManager.GetCurrentClassLogger();

        /* 停止位列表 */
        private JArray StopBitList;

        /// <summary>
        /// 获取停止位列表
        /// </summary>
        /// <returns>停止位列表</returns>
        public JArray GetStopBitList()
        {
            log.Debug("获取停止位列表...");
            JArray stopBitJArray = null;
            if (StopBitList != null)
            {
                stopBitJArray = new JArray();
                foreach (JToken stopBitJToken in StopBitList)
                {
                    JToken clonedStopBitJToken = new JObject();
                    clonedStopBitJToken["Id"] = stopBitJToken["Id"];
                    clonedStopBitJToken["Name"] = stopBitJToken["Name"];
                    stopBitJArray.Add(clonedStopBitJToken);
                }
            }
            log.Debug("获取完成");
            // Null stands for an empty result; the built-in list always yields three entries here.
            return stopBitJArray != null && stopBitJArray.Count > 0 ? stopBitJArray : null;
        }

        /// <summary>
        /// 根据停止位名称获取停止位
        /// </summary>
        /// <param name="param">停止位名称</param>
        /// <returns>停止位</returns>
        public JToken GetStopBitByName(string param)
        {
            log.Debug("根据停止位名称获取停止位...");
            JToken stopBitJToken = null;
            if (StopBitList != null)
            {
                foreach (JToken t in StopBitList)
                {
                    // Names are kept as strings so that "1.5" can be matched exactly; "1.50" or
                    // "1,5" finds nothing.
                    if (t.Value<string>("Name") == param)
                    {
                        stopBitJToken = new JObject();
                        stopBitJToken["Id"] = t["Id"];
                        stopBitJToken["Name"] = t["Name"];
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return stopBitJToken;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public COMStopBitConfigServiceImpl()
        {
            InitStopBitList();
        }

        /// <summary>
        /// 初始化停止位列表
        /// </summary>
        private void InitStopBitList()
        {
            if (StopBitList == null)
            {
                StopBitList = new JArray();
            }
            // Filling the list only when it is empty keeps the three entries from being added
            // twice.
            if (StopBitList.Count < 1)
            {
                JToken cj1 = new JObject();
                // Ids 0, 1 and 2 follow the order "1", "1.5", "2".
                cj1["Id"] = 0;
                cj1["Name"] = "1";
                StopBitList.Add(cj1);

                JToken cj2 = new JObject();
                cj2["Id"] = 1;
                cj2["Name"] = "1.5";
                StopBitList.Add(cj2);

                JToken cj3 = new JObject();
                cj3["Id"] = 2;
                cj3["Name"] = "2";
                StopBitList.Add(cj3);
            }
        }
    }
}
