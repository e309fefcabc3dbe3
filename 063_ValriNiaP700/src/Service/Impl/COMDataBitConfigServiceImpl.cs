/*
 * Keeps a fixed list of four serial data-bit counts, "5" through "8", as Id and Name pairs. The
 * constructor fills the list once. GetDataBitList returns a newly built array of Id and Name
 * objects. GetDataBitByName returns a new object for the first entry whose Name text matches
 * exactly. Both methods log at debug level and return null when the list is empty or no entry
 * matches.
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
    /// 串口数据位配置
    /// </summary>
    [AppService(Names = new string[] { "COMDataBitConfigService" }, Types = new Type[] { typeof(ICOMDataBitConfigService) })]
    public class COMDataBitConfigServiceImpl : ICOMDataBitConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        // Filled by InitDataBitList from the constructor and only read afterward.
        private JArray DataBitList;

        /// <summary>
        /// 获取数据位列表
        /// </summary>
        public JArray GetDataBitList()
        {
            log.Debug("获取数据位列表...");
            JArray curJArray = null;
            if (DataBitList != null)
            {
                // Each entry is copied into a new object with Id and Name only, so callers cannot
                // alter the stored list through the result.
                curJArray = new JArray();
                foreach(JToken curToken in DataBitList)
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
                // Four entries exist after construction, so this is the usual return; only an
                // empty list leads to null.
                return curJArray;
            }
            return null;
        }

        /// <summary>
        /// 根据数据位名称获取数据位
        /// </summary>
        public JToken GetDataBitByName(string param)
        {
            log.Debug("根据数据位名称获取数据位");
            JToken curDataBit = null;
            if (DataBitList != null)
            {
                // Name is text, not a number, so "8" matches but "08" or " 8" does not. The first
                // match ends the loop, and a miss or null param returns null.
                foreach (JToken jToken in DataBitList)
                {
                    string name = jToken.Value<string>("Name");
                    if (name == param)
                    {
                        // The result is a new object, not the stored entry.
                        curDataBit = new JObject();
                        curDataBit["Id"] = jToken["Id"];
                        curDataBit["Name"] = jToken["Name"];
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return curDataBit;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public COMDataBitConfigServiceImpl()
        {
            InitDataBitList();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitDataBitList()
        {
            // The list is built only when missing or empty, which from the constructor means once.
            if(DataBitList == null)
            {
                DataBitList = new JArray();
            }

            if(DataBitList.Count < 1)
            {
                // Id is the list index, not the bit count: Name "5" is Id 0 and "8" is Id 3, so Id
                // equals the count minus five.
                JToken curDataBit0 = new JObject();
                curDataBit0["Id"] = 0;
                curDataBit0["Name"] = "5";
                DataBitList.Add(curDataBit0);
                JToken curDataBit1 = new JObject();
                curDataBit1["Id"] = 1;
                curDataBit1["Name"] = "6";
                DataBitList.Add(curDataBit1);
                JToken curDataBit2 = new JObject();
                curDataBit2["Id"] = 2;
                curDataBit2["Name"] = "7";
                DataBitList.Add(curDataBit2);
                JToken curDataBit3 = new JObject();
                curDataBit3["Id"] = 3;
                curDataBit3["Name"] = "8";
                DataBitList.Add(curDataBit3);
            }
        }
    }
}
