/*
 * Serves a fixed list of serial baud rate choices as JSON objects, each holding a Name string and
 * an OrderNumber. The constructor builds the list once. GetBaudRateList returns deep copies of
 * every entry in a new JArray. GetBaudRateByName returns a deep copy of the first entry whose Name
 * matches, or null. Because callers only ever get copies, nothing they change can alter the stored
 * list.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

/// <summary>
/// COM口波特率配置服务实现
/// </summary>

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "COMBaudRateConfigService", Type = typeof(ICOMBaudRateConfigService))]
    public class COMBaudRateConfigServiceImpl : ICOMBaudRateConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        //
        // 字段
        //

        private List<JToken> BaudRateList;


        //
        // 方法
        //

        public JArray GetBaudRateList()
        {
            log.Debug("获取波特率列表...");
            // A new array of cloned entries is built on every call, so two callers never share the
            // same objects.
            JArray baudRateList = new JArray();
            foreach (JToken baudRateJToken in BaudRateList)
            {
                // DeepClone is needed because a JToken can belong to only one parent container,
                // and because the caller must not be able to edit the stored entry.
                JToken cloneBaudRateJToken = baudRateJToken.DeepClone();
                baudRateList.Add(cloneBaudRateJToken);
            }
            log.Debug("获取完成");
            return baudRateList;
        }

        /// <summary>
        /// The match uses string equality, so it is exact and case-sensitive. Passing "9600"
        /// returns {Name:"9600", OrderNumber:5}, while 9600 with spaces, or null, matches nothing
        /// and returns null.
        /// </summary>
        public JToken GetBaudRateByName(string param)
        {
            log.Debug("根据波特率名称获取波特率...");
            JToken baudRateJToken = null;
            foreach (JToken item in BaudRateList)
            {
                string name = item.Value<string>("Name");
                if (name == param)
                {
                    baudRateJToken = item.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return baudRateJToken;
        }

        public COMBaudRateConfigServiceImpl()
        {
            // 初始化波特率列表
            InitBaudRateList();
        }

        /// <summary>
        /// 初始化波特率列表
        /// </summary>
        private void InitBaudRateList()
        {
            // Entries go in ascending rate order, and each OrderNumber equals the entry's list
            // position (0 for "300" through 9 for "115200"). Names are strings, so lookups by name
            // must pass text such as "115200".
            BaudRateList = new List<JToken>();

            JToken baudRate1 = new JObject();
            baudRate1["Name"] = "300";
            baudRate1["OrderNumber"] = 0;
            BaudRateList.Add(baudRate1);

            JToken baudRate2 = new JObject();
            baudRate2["Name"] = "600";
            baudRate2["OrderNumber"] = 1;
            BaudRateList.Add(baudRate2);

            JToken baudRate3 = new JObject();
            baudRate3["Name"] = "1200";
            baudRate3["OrderNumber"] = 2;
            BaudRateList.Add(baudRate3);

            JToken baudRate4 = new JObject();
            baudRate4["Name"] = "2400";
            baudRate4["OrderNumber"] = 3;
            BaudRateList.Add(baudRate4);

            JToken baudRate5 = new JObject();
            baudRate5["Name"] = "4800";
            baudRate5["OrderNumber"] = 4;
            BaudRateList.Add(baudRate5);

            JToken baudRate6 = new JObject();
            baudRate6["Name"] = "9600";
            baudRate6["OrderNumber"] = 5;
            BaudRateList.Add(baudRate6);

            JToken baudRate7 = new JObject();
            baudRate7["Name"] = "19200";
            baudRate7["OrderNumber"] = 6;
            BaudRateList.Add(baudRate7);

            JToken baudRate8 = new JObject();
            baudRate8["Name"] = "38400";
            baudRate8["OrderNumber"] = 7;
            BaudRateList.Add(baudRate8);

            JToken baudRate9 = new JObject();
            baudRate9["Name"] = "57600";
            baudRate9["OrderNumber"] = 8;
            BaudRateList.Add(baudRate9);

            JToken baudRate10 = new JObject();
            baudRate10["Name"] = "115200";
            baudRate10["OrderNumber"] = 9;
            BaudRateList.Add(baudRate10);
        }
    }
}
