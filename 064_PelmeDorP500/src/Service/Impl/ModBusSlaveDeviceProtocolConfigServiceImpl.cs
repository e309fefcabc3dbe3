/*
 * Keeps a one-entry, in-memory protocol table for ModBus slave devices, built in the constructor.
 * It looks protocols up by their Value string without any remote call. Lookups scan the table in
 * order and return the first matching entry.
 */
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Net.NetworkInformation;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ModBusSlaveDeviceProtocolConfigService", Type = typeof(IModBusSlaveDeviceProtocolConfigService))]
    public class ModBusSlaveDeviceProtocolConfigServiceImpl : IModBusSlaveDeviceProtocolConfigService
    {
        #region 成员

        /// <summary>
        /// Holds only MODBUS_TCP, with OrderNumber 0 and Name equal to Value.
        /// </summary>
        private JArray ProtocolList;

        #endregion

        #region 业务方法

        public JArray GetProtocolList()
        {
            // Returns the stored array itself, so any change a caller makes to it affects later
            // lookups.
            return ProtocolList;
        }

        /// <summary>
        /// 根据值获取协议
        /// </summary>
        /// <param name="param">值</param>
        /// <returns></returns>
        public JToken GetProtocolByValue(string param)
        {
            // There is no input check: a null or unknown value just returns null. For example,
            // "MODBUS_TCP" returns the entry and "TRUBUS_TCP" returns null.
            JToken protocol = null;
            foreach (JToken protocolJToken in this.ProtocolList)
            {
                string value = protocolJToken.Value<string>("Value");
                if (value == param)
                {
                    protocol = protocolJToken;
                    break;
                }
            }
            return protocol;
        }


        #endregion

        #region 构造函数

        public ModBusSlaveDeviceProtocolConfigServiceImpl()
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
            ProtocolList = new JArray();

            JToken protocol0 = new JObject();
            protocol0["OrderNumber"] = 0;
            protocol0["Name"] = "MODBUS_TCP";
            protocol0["Value"] = "MODBUS_TCP";
            this.ProtocolList.Add(protocol0);
        }

        #endregion
    }
}
