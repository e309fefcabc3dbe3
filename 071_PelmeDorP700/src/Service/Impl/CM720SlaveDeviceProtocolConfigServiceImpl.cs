/*
 * Builds a protocol catalogue with a single TCP entry valued MODBUS_TCP when constructed, and
 * exposes it for listing and for lookup by Value. Every caller of GetProtocolList receives the
 * same JArray object, so it is shared state rather than a snapshot. A lookup throws
 * ArgumentNullException for null or empty text and otherwise returns the matching stored entry, or
 * null when none matches.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(
        Names = new string[] { "CM720SlaveDeviceProtocolConfigService" },
        Types = new Type[] { typeof(ICM720SlaveDeviceProtocolConfigService) }
    )]
    public class CM720SlaveDeviceProtocolConfigServiceImpl : ICM720SlaveDeviceProtocolConfigService
    {
        /* 日志记录器 */
        private static Logger log = LogManager.GetCurrentClassLogger();

        /* 协议列表 */
        private JArray ProtocolList;

        /// <summary>
        /// 获取协议列表
        /// </summary>
        /// <returns>协议列表</returns>
        public JArray GetProtocolList()
        {
            return ProtocolList;
        }

        /// <summary>
        /// 根据值获取协议
        /// </summary>
        /// <param name="param">协议的值</param>
        /// <returns>协议</returns>
        public JToken GetProtocolByValue(string param)
        {
            if (param == null || param.Length < 1)
            {
                throw new ArgumentNullException("无法获取需要查询的协议的值");
            }
            log.Debug("根据值获取协议...");
            JToken protocol = null;
            foreach (JToken t in ProtocolList)
            {
                // The comparison is ordinal and case-sensitive, and the loop stops at the first
                // hit, so if entries with a repeated Value were added, the earlier one would win.
                if (t.Value<string>("Value") == param)
                {
                    protocol = t;
                    break;
                }
            }
            log.Debug("获取完成");
            return protocol;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CM720SlaveDeviceProtocolConfigServiceImpl()
        {
            InitProtocolList();
        }

        /// <summary>
        /// 初始化协议列表
        /// </summary>
        private void InitProtocolList()
        {
            log.Debug("初始化协议列表...");
            // A new JArray replaces the field, so the list always starts from this one entry.
            ProtocolList = new JArray();
            JToken protocolTCP = new JObject();
            protocolTCP["OrderNumber"] = 0;
            protocolTCP["Name"] = "TCP";
            protocolTCP["Value"] = "MODBUS_TCP";
            ProtocolList.Add(protocolTCP);
            log.Debug("初始化完成");
        }
    }
}
