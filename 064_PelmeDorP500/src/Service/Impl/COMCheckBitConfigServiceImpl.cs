/*
 * Serves a fixed list of serial parity choices as JSON objects with a Name and an OrderNumber. The
 * constructor fills the list. GetCheckBitList hands back deep copies of all entries, and
 * GetCheckBitByName hands back a deep copy of the first entry whose Name matches, or null. The
 * list is a public field, so code outside the class can replace or edit it directly, while the two
 * getters never expose the stored objects.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

/// <summary>
/// COM口校验位配置服务实现
/// </summary>

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "COMCheckBitConfigService", Type = typeof(ICOMCheckBitConfigService))]
    public class COMCheckBitConfigServiceImpl : ICOMCheckBitConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        //
        // 字段
        //

        public List<JToken> CheckBitList;


        //
        // 方法
        //

        public JArray GetCheckBitList()
        {
            log.Debug("获取校验位列表...");
            JArray checkBitList = new JArray();
            // Each entry is cloned so the returned array can be changed without touching
            // CheckBitList.
            foreach (JToken checkBitJToken in CheckBitList)
            {
                JToken cloneCheckBitJToken = checkBitJToken.DeepClone();
                checkBitList.Add(cloneCheckBitJToken);
            }
            log.Debug("获取完成");
            return checkBitList;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive: "Odd" returns {Name:"Odd", OrderNumber:1},
        /// but "odd" or null returns null.
        /// </summary>
        public JToken GetCheckBitByName(string param)
        {
            log.Debug("根据校验位名称获取校验位...");
            JToken checkBitJToken = null;
            foreach (JToken item in CheckBitList)
            {
                string name = item.Value<string>("Name");
                if (name == param)
                {
                    checkBitJToken = item.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return checkBitJToken;
        }

        public COMCheckBitConfigServiceImpl()
        {
            // 初始化校验位列表
            InitCheckBitList();
        }

        /// <summary>
        /// 初始化校验位列表
        /// </summary>
        private void InitCheckBitList()
        {
            // Five entries in the order None, Odd, Even, Mark, Space, with OrderNumber 0 to 4
            // matching their positions.
            CheckBitList = new List<JToken>();

            JToken checkBit1 = new JObject();
            checkBit1["Name"] = "None";
            checkBit1["OrderNumber"] = 0;
            CheckBitList.Add(checkBit1);

            JToken checkBit2 = new JObject();
            checkBit2["Name"] = "Odd";
            checkBit2["OrderNumber"] = 1;
            CheckBitList.Add(checkBit2);

            JToken checkBit3 = new JObject();
            checkBit3["Name"] = "Even";
            checkBit3["OrderNumber"] = 2;
            CheckBitList.Add(checkBit3);

            JToken checkBit4 = new JObject();
            checkBit4["Name"] = "Mark";
            checkBit4["OrderNumber"] = 3;
            CheckBitList.Add(checkBit4);

            JToken checkBit5 = new JObject();
            checkBit5["Name"] = "Space";
            checkBit5["OrderNumber"] = 4;
            CheckBitList.Add(checkBit5);
        }
    }
}
