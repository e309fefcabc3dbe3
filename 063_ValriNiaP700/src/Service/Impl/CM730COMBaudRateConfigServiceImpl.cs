/*
 * Supplies a fixed list of six serial baud rates, 4800 through 115200, as Id and Name pairs, for
 * callers that resolve the service by the name in its attribute. The constructor builds the list
 * once. GetBaudRateList returns a new array of new Id and Name objects built from the stored
 * entries. GetBaudRateByName returns a new object for the first entry whose Name matches exactly.
 * Either method returns null when nothing is stored or matched, and both log at debug level around
 * their work.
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
    /// PC串口波特率配置
    /// </summary>
    [AppService(Names = new string[] { "CM730COMBaudRateConfigService" })]
    public class CM730COMBaudRateConfigServiceImpl : ICM730COMBaudRateConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        //背板仿真器波特率列表
        private JArray BaudRateList;

        /// <summary>
        /// 获取波特率列表
        /// </summary>
        public JArray GetBaudRateList()
        {
            log.Debug("获取波特率列表...");
            JArray curJArray = null;
            if (BaudRateList != null)
            {
                // Each stored entry is rebuilt as a new object with only Id and Name, so the
                // caller receives a separate array rather than the stored one.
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
                // A filled table always reaches here; null is returned below only when the stored
                // list is empty.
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
                // Ordinal match on Name, first hit wins. "9600" gives Id 1, while a null param or
                // "9600 bps" gives null.
                foreach (JToken jToken in BaudRateList)
                {
                    string name = jToken.Value<string>("Name");
                    if (name == param)
                    {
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
        public CM730COMBaudRateConfigServiceImpl()
        {
            InitBaudRateList();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitBaudRateList()
        {
            // The list is created and filled only when it is absent or empty. The constructor call
            // meets a null field, so it fills six entries with Ids 0 to 5 in ascending rate order.
            if(BaudRateList == null)
            {
                BaudRateList = new JArray();
            }

            if(BaudRateList.Count < 1)
            {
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
            }
        }

    }


}
