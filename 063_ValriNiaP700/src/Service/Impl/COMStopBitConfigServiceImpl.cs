/*
 * Holds a fixed list of two serial stop-bit settings, "1" and "2", as Id and Name pairs. The
 * constructor fills the list once. GetStopBitList returns a new array of rebuilt Id and Name
 * objects. GetStopBitByName returns a new object for an exact Name match. Null comes back when the
 * list is empty or nothing matches.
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
    /// 停止位配置
    /// </summary>
    [AppService(Names = new string[] { "COMStopBitConfigService" }, Types = new Type[] { typeof(ICOMStopBitConfigService) })]
    public class COMStopBitConfigServiceImpl : ICOMStopBitConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        // Written only during construction by InitStopBitList.
        private JArray StopBitList;
        /// <summary>
        /// 获取停止位列表
        /// </summary>
        public JArray GetStopBitList()
        {
            log.Debug("获取停止位列表...");
            JArray curJArray = null;
            if (StopBitList != null)
            {
                // Copies every entry into a new object with Id and Name, keeping the stored list
                // separate from what the caller receives.
                curJArray = new JArray();
                foreach(JToken curToken in StopBitList)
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
                // With two stored entries this always returns; an empty list falls through to
                // null.
                return curJArray;
            }
            return null;
        }

        /// <summary>
        /// 根据停止位名称获取停止位
        /// </summary>
        public JToken GetStopBitByName(string param)
        {
            log.Debug("根据停止位名称获取停止位...");
            JToken curStopBit = null;
            if (StopBitList != null)
            {
                // Exact text match on Name, first hit wins. "2" gives Id 1, while "1.5", which is
                // not in the list, or a null param gives null.
                foreach (JToken jToken in StopBitList)
                {
                    string name = jToken.Value<string>("Name");
                    if (name == param)
                    {
                        curStopBit = new JObject();
                        curStopBit["Id"] = jToken["Id"];
                        curStopBit["Name"] = jToken["Name"];
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return curStopBit;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public COMStopBitConfigServiceImpl()
        {
            InitStopBitList();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitStopBitList()
        {
            // Creates and fills the list only when it is absent or empty, so the constructor
            // builds it once.
            if(StopBitList == null)
            {
                StopBitList = new JArray();
            }

            if(StopBitList.Count < 1)
            {
                // Ids follow list order, so Name "1" is Id 0 and Name "2" is Id 1; the Id is not
                // the stop-bit count.
                JToken curStopBit0 = new JObject();
                curStopBit0["Id"] = 0;
                curStopBit0["Name"] = "1";
                StopBitList.Add(curStopBit0);
                JToken curStopBit1 = new JObject();
                curStopBit1["Id"] = 1;
                curStopBit1["Name"] = "2";
                StopBitList.Add(curStopBit1);
            }
        }

    }


}
