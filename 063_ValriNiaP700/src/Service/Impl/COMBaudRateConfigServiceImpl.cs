/*
 * Provides a fixed list of nine serial baud rates, 4800 up to 500000, each kept as an Id and a
 * Name string. The constructor fills the list once through InitBaudRateList, and both public
 * methods only read it afterward. GetBaudRateList hands back a freshly built array of new Id and
 * Name objects. GetBaudRateByName returns a new object for the first exact Name match. Both return
 * null when nothing is stored or found, and both bracket their work with debug log lines.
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
    /// 波特率列表配置
    /// </summary>
    [AppService(Names = new string[] { "COMBaudRateConfigService" })]
    public class COMBaudRateConfigServiceImpl : ICOMBaudRateConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        // The stored table. Only InitBaudRateList writes it, during construction.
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
                // New objects with just Id and Name are built per entry, so changing the returned
                // array leaves the stored table intact.
                curJArray = new JArray();
                foreach(JToken curToken in BaudRateList)
                {
                    JToken newToken = new JObject();
                    newToken["Id"] = curToken["Id"];
                    newToken["Name"] = curToken["Name"];
                    curJArray.Add(newToken);
                }
            }
            log.Debug("获取完成");
            //当前配置信息不为空且个数大于0，证明设置成功
            if (curJArray != null && curJArray.Count > 0)
            {
                // With the nine entries present this is the path taken; an empty table yields
                // null, never an empty array.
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
                // Names are compared as exact text. "115200" returns Id 5 and "500000" returns Id
                // 8, while "115,200" or null returns null.
                foreach (JToken jToken in BaudRateList)
                {
                    string name = jToken.Value<string>("Name");
                    if (name == param)
                    {
                        // The caller gets a new object with Id and Name copied over, not the
                        // stored entry.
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
        public COMBaudRateConfigServiceImpl()
        {
            InitBaudRateList();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitBaudRateList()
        {
            // Filling happens only when the list is missing or empty. The constructor call meets a
            // null field, so the table is built exactly once.
            if(BaudRateList == null)
            {
                BaudRateList = new JArray();
            }

            if(BaudRateList.Count < 1)
            {
                // Ids 0 through 8 follow list order with ascending rates, so an entry's Id equals
                // its index in GetBaudRateList's result.
                JToken curBaudRate0 = new JObject();
                curBaudRate0["Id"] = 0;
                curBaudRate0["Name"] = "4800";
                BaudRateList.Add(curBaudRate0);
                JToken curBaudRate1 = new JObject();
                curBaudRate1["Id"] = 1;
                curBaudRate1["Name"] = "9600";
                BaudRateList.Add(curBaudRate1);
                JToken curBaudRate2 = new JObject();
                curBaudRate2["Id"] = 2;
                curBaudRate2["Name"] = "19200";
                BaudRateList.Add(curBaudRate2);
                JToken curBaudRate3 = new JObject();
                curBaudRate3["Id"] = 3;
                curBaudRate3["Name"] = "38400";
                BaudRateList.Add(curBaudRate3);
                JToken curBaudRate4 = new JObject();
                curBaudRate4["Id"] = 4;
                curBaudRate4["Name"] = "57600";
                BaudRateList.Add(curBaudRate4);
                JToken curBaudRate5 = new JObject();
                curBaudRate5["Id"] = 5;
                curBaudRate5["Name"] = "115200";
                BaudRateList.Add(curBaudRate5);
                JToken curBaudRate6 = new JObject();
                curBaudRate6["Id"] = 6;
                curBaudRate6["Name"] = "230400";
                BaudRateList.Add(curBaudRate6);
                JToken curBaudRate7 = new JObject();
                curBaudRate7["Id"] = 7;
                curBaudRate7["Name"] = "460800";
                BaudRateList.Add(curBaudRate7);
                JToken curBaudRate8 = new JObject();
                curBaudRate8["Id"] = 8;
                curBaudRate8["Name"] = "500000";
                BaudRateList.Add(curBaudRate8);
            }
        }

    }


}
