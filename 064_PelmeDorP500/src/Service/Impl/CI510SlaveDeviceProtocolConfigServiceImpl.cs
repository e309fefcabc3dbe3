/*
 * Keeps a fixed, in-memory table of the CI510 slave-device protocols, built once in the
 * constructor, and answers lookups from it without any remote call. Each entry is a JObject with
 * OrderNumber, Name and Value. GetProtocolByValue scans the entries in order and returns the first
 * whose Value matches.
 */
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Net.NetworkInformation;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "CI510SlaveDeviceProtocolConfigService", Type = typeof(ICI510SlaveDeviceProtocolConfigService))]
    public class CI510SlaveDeviceProtocolConfigServiceImpl : ICI510SlaveDeviceProtocolConfigService
    {
        #region 全局日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 成员

        /// <summary>
        /// After construction this holds two entries: TRUBUS_TCP with OrderNumber 0 and TRUBUS_RTU
        /// with OrderNumber 1.
        /// </summary>
        private JArray ProtocolList;

        #endregion

        #region 业务方法

        /// <summary>
        /// Returns the stored JArray itself, not a copy, so any change a caller makes to it is seen
        /// by later lookups.
        /// </summary>
        public JArray GetProtocolList()
        {
            return ProtocolList;
        }

        /// <summary>
        /// 根据值获取协议
        /// </summary>
        /// <param name="param">值</param>
        /// <returns></returns>
        public JToken GetProtocolByValue(string param)
        {
            // A null or empty value is rejected before the search. Any other string is searched
            // for.
            if (null == param || param.Length < 1)
            {
                throw new ArgumentNullException("无法获取需要查询的协议的值");
            }

            log.Debug("根据值获取协议...");

            JToken protocol = null;
            foreach (JToken protocolJToken in this.ProtocolList)
            {
                string value = protocolJToken.Value<string>("Value");
                // Uses C# string equality, which is ordinal and case-sensitive. For example,
                // "TRUBUS_RTU" finds the second entry, while "trubus_rtu" finds nothing and the
                // method returns null.
                if (value == param)
                {
                    protocol = protocolJToken;
                    break;
                }
            }

            log.Debug("获取完成");

            return protocol;
        }

        #endregion

        #region 构造函数

        public CI510SlaveDeviceProtocolConfigServiceImpl()
        {
            InitProtocolList();
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 初始化协议列表
        /// </summary>
        private void InitProtocolList()
        {
            log.Debug("初始化协议列表...");

            ProtocolList = new JArray();

            JToken protocol0 = new JObject();
            protocol0["OrderNumber"] = 0;
            protocol0["Name"] = "TRUBUS_TCP";
            protocol0["Value"] = "TRUBUS_TCP";
            this.ProtocolList.Add(protocol0);

            JToken protocol1 = new JObject();
            protocol1["OrderNumber"] = 1;
            protocol1["Name"] = "TRUBUS_RTU";
            protocol1["Value"] = "TRUBUS_RTU";
            this.ProtocolList.Add(protocol1);

            log.Debug("初始化完成");
        }

        #endregion
    }
}
