/*
 * Holds a fixed catalogue of two slave-device protocols, which the constructor builds once as JSON
 * objects with OrderNumber, Name and Value, and gives it to callers. GetProtocolList returns the
 * stored JArray itself, so any change a caller makes to it is seen by later calls, lookups
 * included. GetProtocolByValue refuses a null or empty value, then scans the list in order and
 * returns the first entry whose Value matches, or null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(
        Names = new string[] { "CI710SlaveDeviceProtocolConfigService" },
        Types = new Type[] { typeof(ICI710SlaveDeviceProtocolConfigService) }
    )]
    public class CI710SlaveDeviceProtocolConfigServiceImpl : ICI710SlaveDeviceProtocolConfigService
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
            // An empty string is refused as well as null, and both throw ArgumentNullException.
            if (param == null || param.Length < 1)
            {
                throw new ArgumentNullException("无法获取需要查询的协议的值");
            }
            log.Debug("根据值获取协议...");
            JToken protocol = null;
            foreach (JToken t in ProtocolList)
            {
                // The match is exact and case-sensitive: "TRUBUS_CAN" finds the second entry,
                // while "trubus_can" finds none and the method returns null.
                if (t.Value<string>("Value") == param)
                {
                    // The caller gets the stored entry itself, not a copy.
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
        public CI710SlaveDeviceProtocolConfigServiceImpl()
        {
            InitProtocolList();
        }

        /// <summary>
        /// 初始化协议列表
        /// </summary>
        private void InitProtocolList()
        {
            log.Debug("初始化协议列表...");
            ProtocolList = new JArray();
            JToken protocolTCP = new JObject();
            protocolTCP["OrderNumber"] = 0;
            protocolTCP["Name"] = "TCP";
            protocolTCP["Value"] = "TRUBUS_TCP";
            ProtocolList.Add(protocolTCP);
            JToken protocolCAN = new JObject();
            protocolCAN["OrderNumber"] = 1;
            protocolCAN["Name"] = "CAN";
            protocolCAN["Value"] = "TRUBUS_CAN";
            ProtocolList.Add(protocolCAN);
            log.Debug("初始化完成");
        }
    }
}
