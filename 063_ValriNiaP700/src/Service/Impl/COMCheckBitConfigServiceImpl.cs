/*
 * Offers a fixed list of three serial parity choices, "None", "Odd" and "Even", stored as Id and
 * Name pairs. The constructor fills the list once. GetCheckBitList returns a newly built array of
 * Id and Name objects. GetCheckBitByName looks up one entry by exact Name and returns a new object
 * for it. Null comes back when the list is empty or the name is not found.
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
    /// 串口校验位配置
    /// </summary>
    [AppService(Names = new string[] { "COMCheckBitConfigService" }, Types = new Type[] { typeof(ICOMCheckBitConfigService) })]
    public class COMCheckBitConfigServiceImpl : ICOMCheckBitConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        // Written only by InitCheckBitList during construction; the public methods read it without
        // changing it.
        private JArray CheckBitList;
        /// <summary>
        /// 获取校验位列表
        /// </summary>
        public JArray GetCheckBitList()
        {
            log.Debug("获取校验位列表...");
            JArray curJArray = null;
            if (CheckBitList != null)
            {
                // Rebuilds each entry with only Id and Name, so the caller's array is independent
                // of the stored list.
                curJArray = new JArray();
                foreach(JToken curToken in CheckBitList)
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
                // Normally taken, since the list holds three entries after construction; an empty
                // list returns null.
                return curJArray;
            }
            return null;
        }

        /// <summary>
        /// 根据校验位名称获取校验位
        /// </summary>
        public JToken GetCheckBitByName(string param)
        {
            log.Debug("根据校验位名称获取校验位...");
            JToken curCheckBit = null;
            if (CheckBitList != null)
            {
                // Matching is case-sensitive ordinal text. "Odd" returns Id 1, but "odd", "ODD" or
                // null returns null.
                foreach (JToken jToken in CheckBitList)
                {
                    string name = jToken.Value<string>("Name");
                    if (name == param)
                    {
                        curCheckBit = new JObject();
                        curCheckBit["Id"] = jToken["Id"];
                        curCheckBit["Name"] = jToken["Name"];
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return curCheckBit;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public COMCheckBitConfigServiceImpl()
        {
            InitCheckBitList();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitCheckBitList()
        {
            // The list is created and filled only when it is absent or empty, which from the
            // constructor means exactly once.
            if(CheckBitList == null)
            {
                CheckBitList = new JArray();
            }

            if(CheckBitList.Count < 1)
            {
                // Ids follow list order: 0 None, 1 Odd, 2 Even.
                JToken curCheckBit0 = new JObject();
                curCheckBit0["Id"] = 0;
                curCheckBit0["Name"] = "None";
                CheckBitList.Add(curCheckBit0);
                JToken curCheckBit1 = new JObject();
                curCheckBit1["Id"] = 1;
                curCheckBit1["Name"] = "Odd";
                CheckBitList.Add(curCheckBit1);
                JToken curCheckBit2 = new JObject();
                curCheckBit2["Id"] = 2;
                curCheckBit2["Name"] = "Even";
                CheckBitList.Add(curCheckBit2);
            }
        }

    }


}
