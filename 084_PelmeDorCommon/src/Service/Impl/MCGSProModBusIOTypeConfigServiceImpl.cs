/*
 * Keeps a fixed list of three read/write type entries, each with Name, Value and OrderNumber, and
 * serves them through one list call and two lookups. Every result is a deep copy, so callers never
 * hold the stored objects. The lookups scan in insertion order and return the first entry whose
 * Name or Value equals the argument, or null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MCGSProModBusIOTypeConfigService", Type = typeof(IMCGSProModBusIOTypeConfigService))]
    public class MCGSProModBusIOTypeConfigServiceImpl : IMCGSProModBusIOTypeConfigService
    {
        private static ILogger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Filled once by the constructor and only read afterwards.
        /// </summary>
        private List<JToken> IOTypeList;

        /// <summary>
        /// 直接获取读写类型列表
        /// </summary>
        public JArray GetIOTypeList()
        {
            log.Debug("获取MCGSProModBus读写类型列表...");
            JArray jArray = new JArray();
            foreach (JToken jToken in IOTypeList)
            {
                jArray.Add(jToken.DeepClone());
            }
            log.Debug("获取完成");
            // Returns null rather than an empty array when there are no entries, so callers must
            // check for null before using Count.
            if(jArray.Count > 0)
            {
                return jArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据输入的名称获取读写类型
        /// </summary>
        public JToken GetIOTypeByName(string param)
        {
            log.Debug("根据名称获取MCGSProModBus读写类型...");
            // Null when nothing matches. The comparison is ordinal and case-sensitive, and a null
            // param matches nothing because every entry has a Name.
            JToken jToken = null;
            foreach (JToken inner in IOTypeList)
            {
                string name = inner.Value<string>("Name");
                if (name == param)
                {
                    jToken = inner.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return jToken;
        }

        /// <summary>
        /// Value holds the strings "0", "1" and "2", so the argument must be in that text form. For
        /// example, "2" returns a copy of the third entry, whose OrderNumber is 2.
        /// </summary>
        public JToken GetIOTypeByValue(string param)
        {
            log.Debug("根据值获取MCGSProModBus读写类型...");
            JToken jToken = null;
            foreach (JToken inner in IOTypeList)
            {
                string value = inner.Value<string>("Value");
                if (value == param)
                {
                    jToken = inner.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return jToken;
        }

        public MCGSProModBusIOTypeConfigServiceImpl()
        {
            InitIOTypeList();
        }

        private void InitIOTypeList()
        {
            // Each entry's Value is its OrderNumber written as text, so either field identifies
            // the same entry.
            IOTypeList = new List<JToken>();
            JToken readOnlyType = new JObject();
            readOnlyType["Name"] = "只读";
            readOnlyType["Value"] = "0";
            readOnlyType["OrderNumber"] = 0;
            IOTypeList.Add(readOnlyType);
            JToken writeOnlyType = new JObject();
            writeOnlyType["Name"] = "只写";
            writeOnlyType["Value"] = "1";
            writeOnlyType["OrderNumber"] = 1;
            IOTypeList.Add(writeOnlyType);
            JToken readWriteType = new JObject();
            readWriteType["Name"] = "读写";
            readWriteType["Value"] = "2";
            readWriteType["OrderNumber"] = 2;
            IOTypeList.Add(readWriteType);
        }
    }
}
