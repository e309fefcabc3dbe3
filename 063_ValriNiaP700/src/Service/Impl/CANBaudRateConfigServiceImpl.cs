/*
 * Serves a fixed table of fourteen CAN bit rates, from 5000 to 1000000, each stored as an Id and a
 * Name string. The constructor fills the table once through InitBaudRateList. GetBaudRateList
 * returns a deep copy of the whole table, and GetBaudRateByName returns one entry matched by its
 * exact Name text. Both methods write a debug log line before and after their work. Both return
 * null rather than an empty result when nothing is available or matched.
 */
using System;
using System.Linq;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ValriNia.P700.Service;
using ValriNia.P700.Service.Impl;
using ICSharpCode.SharpZipLib.Core;

namespace ValriNia.P700.Service.Impl
{
    /// <summary>
    /// PC Can 相关接口
    /// </summary>
    [AppService(Names = new string[] { "CANBaudRateConfigService" })]
    public class CANBaudRateConfigServiceImpl : ICOMBaudRateConfigService
    {
        // A single static logger named after this class, shared by every instance.
        private static Logger log = LogManager.GetCurrentClassLogger();
        //CAN波特率列表，配置从5Kbps到1Mbps
        private JArray BaudRateList;

        /// <summary>
        /// 获取波特率列表
        /// </summary>
        public JArray GetBaudRateList()
        {
            log.Debug("获取波特率列表...");
            JArray curJArray = null;
            if(BaudRateList != null)
            {
                // DeepClone gives the caller its own copy of every entry, so edits to the result
                // cannot change the table that GetBaudRateByName searches.
                curJArray = BaudRateList.DeepClone() as JArray;                
            }
            log.Debug("获取完成");
            //当前配置信息不为空且个数大于0，证明设置成功
            if(curJArray != null && curJArray.Count > 0)
            {
                // After construction the table holds fourteen entries, so this branch is the
                // normal path. Only an empty table falls through to null; an empty array is never
                // returned.
                return curJArray;
            }
            return null;
        }

        /// <summary>
        /// 根据波特率名称获取波特率
        /// </summary>
        public JToken GetBaudRateByName(string param)
        {
            log.Debug("根据波特率名称获取波特率...");
            JToken curBaudRate = null;
            if (BaudRateList != null)
            {
                // The loop compares Name text by ordinal equality and stops at the first match.
                // "500000" finds Id 11, but "500K" or "500000 " finds nothing and returns null, as
                // does a null param.
                foreach (JToken jToken in BaudRateList)
                {
                    string name = jToken.Value<string>("Name");
                    if (name == param)
                    {
                        // The result is a new object holding only Id and Name, not the stored
                        // entry itself.
                        curBaudRate = new JObject();
                        curBaudRate["Id"] = jToken["Id"];
                        curBaudRate["Name"] = jToken["Name"];
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return curBaudRate;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CANBaudRateConfigServiceImpl()
        {
            InitBaudRateList();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitBaudRateList()
        {
            // The two guards make the fill happen only when the list is missing or empty. From the
            // constructor the field is always null, so the list is created and filled exactly
            // once.
            if(BaudRateList == null)
            {
                BaudRateList = new JArray();
            }
            if (BaudRateList.Count < 1)
            {
                // Ids are the list positions 0 through 13 and the names ascend in rate. So Id n is
                // also the index of that entry in the array GetBaudRateList returns, for example
                // Id 7 is "125000" at index 7.
                JToken curBaudRate0 = new JObject();
                curBaudRate0["Id"] = 0;
                curBaudRate0["Name"] = "5000";
                BaudRateList.Add(curBaudRate0);
                JToken curBaudRate1 = new JObject();
                curBaudRate1["Id"] = 1;
                curBaudRate1["Name"] = "10000";
                BaudRateList.Add(curBaudRate1);
                JToken curBaudRate2 = new JObject();
                curBaudRate2["Id"] = 2;
                curBaudRate2["Name"] = "20000";
                BaudRateList.Add(curBaudRate2);
                JToken curBaudRate3 = new JObject();
                curBaudRate3["Id"] = 3;
                curBaudRate3["Name"] = "40000";
                BaudRateList.Add(curBaudRate3);
                JToken curBaudRate4 = new JObject();
                curBaudRate4["Id"] = 4;
                curBaudRate4["Name"] = "50000";
                BaudRateList.Add(curBaudRate4);
                JToken curBaudRate5 = new JObject();
                curBaudRate5["Id"] = 5;
                curBaudRate5["Name"] = "80000";
                BaudRateList.Add(curBaudRate5);
                JToken curBaudRate6 = new JObject();
                curBaudRate6["Id"] = 6;
                curBaudRate6["Name"] = "100000";
                BaudRateList.Add(curBaudRate6);
                JToken curBaudRate7 = new JObject();
                curBaudRate7["Id"] = 7;
                curBaudRate7["Name"] = "125000";
                BaudRateList.Add(curBaudRate7);
                JToken curBaudRate8 = new JObject();
                curBaudRate8["Id"] = 8;
                curBaudRate8["Name"] = "200000";
                BaudRateList.Add(curBaudRate8);
                JToken curBaudRate9 = new JObject();
                curBaudRate9["Id"] = 9;
                curBaudRate9["Name"] = "250000";
                BaudRateList.Add(curBaudRate9);
                JToken curBaudRate10 = new JObject();
                curBaudRate10["Id"] = 10;
                curBaudRate10["Name"] = "400000";
                BaudRateList.Add(curBaudRate10);
                JToken curBaudRate11 = new JObject();
                curBaudRate11["Id"] = 11;
                curBaudRate11["Name"] = "500000";
                BaudRateList.Add(curBaudRate11);
                JToken curBaudRate12 = new JObject();
                curBaudRate12["Id"] = 12;
                curBaudRate12["Name"] = "800000";
                BaudRateList.Add(curBaudRate12);
                JToken curBaudRate13 = new JObject();
                curBaudRate13["Id"] = 13;
                curBaudRate13["Name"] = "1000000";
                BaudRateList.Add(curBaudRate13);
            }
        }

    }


}
