/*
 * Supplies the serial-port data-bit choices 5, 6, 7 and 8 as JSON entries with an integer Id and a
 * string Name, built once by the constructor. Both read methods return newly built objects that
 * hold only Id and Name, so callers can add, remove or replace properties without touching the
 * stored list. GetDataBitList returns null instead of an empty array when there is nothing to
 * list, and GetDataBitByName returns null when no Name matches.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(
        Names = new string[] { "COMDataBitConfigService" },
        Types = new Type[] { typeof(ICOMDataBitConfigService) }
    )]
    public class COMDataBitConfigServiceImpl : ICOMDataBitConfigService
    {
        /* 日志记录器 */
        private static Logger log = LogManager.GetCurrentClassLogger();

        /* 数据位列表 */
        private JArray DataBitList;

        /// <summary>
        /// 获取数据位列表
        /// </summary>
        /// <returns>数据位列表</returns>
        public JArray GetDataBitList()
        {
            log.Debug("获取数据位列表...");
            JArray dataBitJArray = null;
            if (DataBitList != null)
            {
                dataBitJArray = new JArray();
                foreach (JToken dataBitJToken in DataBitList)
                {
                    JToken clonedDataBitJToken = new JObject();
                    clonedDataBitJToken["Id"] = dataBitJToken["Id"];
                    clonedDataBitJToken["Name"] = dataBitJToken["Name"];
                    dataBitJArray.Add(clonedDataBitJToken);
                }
            }
            log.Debug("获取完成");
            // An empty copy is turned into null, so callers must test for null rather than for
            // zero entries; with the built-in list the result has four entries.
            return dataBitJArray != null && dataBitJArray.Count > 0 ? dataBitJArray : null;
        }

        /// <summary>
        /// 根据数据位名称获取数据位
        /// </summary>
        /// <param name="param">数据位名称</param>
        /// <returns>数据位</returns>
        public JToken GetDataBitByName(string param)
        {
            log.Debug("根据数据位名称获取数据位");
            JToken dataBitJToken = null;
            if (DataBitList != null)
            {
                foreach (JToken t in DataBitList)
                {
                    // Names are compared as strings: "8" yields the entry with Id 3, while "8.0"
                    // or null yields null.
                    if (t.Value<string>("Name") == param)
                    {
                        dataBitJToken = new JObject();
                        dataBitJToken["Id"] = t["Id"];
                        dataBitJToken["Name"] = t["Name"];
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return dataBitJToken;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public COMDataBitConfigServiceImpl()
        {
            InitDataBitList();
        }

        /// <summary>
        /// 初始化数据位列表
        /// </summary>
        private void InitDataBitList()
        {
            // The list is filled only when it is empty, so a second call would not add duplicates.
            if (DataBitList == null)
            {
                DataBitList = new JArray();
            }
            if (DataBitList.Count < 1)
            {
                JToken cj1 = new JObject();
                // Ids run from 0 to 3 in the same order as the names "5" to "8".
                cj1["Id"] = 0;
                cj1["Name"] = "5";
                DataBitList.Add(cj1);

                JToken cj2 = new JObject();
                cj2["Id"] = 1;
                cj2["Name"] = "6";
                DataBitList.Add(cj2);

                JToken cj3 = new JObject();
                cj3["Id"] = 2;
                cj3["Name"] = "7";
                DataBitList.Add(cj3);

                JToken cj4 = new JObject();
                cj4["Id"] = 3;
                cj4["Name"] = "8";
                DataBitList.Add(cj4);
            }
        }
    }
}
