/*
 * Holds the two ModBus protocol choices, TCP with OrderNumber 0 and RTU with OrderNumber 1, which
 * the constructor builds as JSON objects. GetProtocolList returns deep copies, so callers cannot
 * change the stored entries. Dispose clears the list and sets it to null, and after that
 * GetProtocolList always returns null.
 */
using System;
using System.Collections.Generic;

using NLog;

using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Config;
using Mimevan.Tools.Config.Local;

using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Service.Impl
{
    /// <summary>
    /// ModBus协议配置实现
    /// </summary>
    [AppConfig(Name = "ModBusProtocolConfigService", Type = typeof(IModBusProtocolConfigService))]
    public class ModBusProtocolConfigServiceImpl : IModBusProtocolConfigService, IDisposable
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        //协议
        private List<JToken> __ProtocolList = null;

        /// <summary>
        /// 协议列表
        /// </summary>
        /// <returns></returns>
        public JArray GetProtocolList()
        {
            JArray retValue = null;

            log.Debug("获取MODBUS协议列表...");

            //判断
            if (__ProtocolList == null) { goto FLAG_END; }
            if (__ProtocolList.Count < 1) { goto FLAG_END; }

            //处理数据
            retValue = new JArray();

            foreach (JToken item in __ProtocolList)
            {
                // Each entry is deep-copied so that edits to the returned objects never reach
                // __ProtocolList.
                JToken itemTemp = item.DeepClone();

                retValue.Add(itemTemp);
            }

        FLAG_END:;

            log.Debug("获取完成");

            // An empty result is returned as null, which is also what every call returns after
            // Dispose.
            if (retValue != null && retValue.Count > 0)
            {
                return retValue;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            //先回收集合内的数据
            if (__ProtocolList != null)
            {
                if (__ProtocolList.Count > 0)
                {
                    __ProtocolList.Clear();

                }

                __ProtocolList = null;
            }

        }

        public ModBusProtocolConfigServiceImpl()
        {
            //初始化
            InitProtocolList();

        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitProtocolList()
        {
            __ProtocolList = new List<JToken>();

            JToken item1 = new JObject();
            item1["Name"] = "TCP";
            item1["Value"] = "TCP";
            item1["OrderNumber"] = 0;

            __ProtocolList.Add(item1);

            JToken item2 = new JObject();
            item2["Name"] = "RTU";
            item2["Value"] = "RTU";
            item2["OrderNumber"] = 1;

            __ProtocolList.Add(item2);

        }

    }

}
