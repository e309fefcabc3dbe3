/*
 * Holds a one-entry protocol catalogue for ModBus slave devices, a TCP entry valued MODBUS_TCP
 * that the constructor creates, and offers it for listing and for lookup by Value. GetProtocolList
 * shares the stored JArray with callers. Lookup does no input check and no logging: it scans the
 * list and returns the first entry whose Value equals the argument.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(
        Names = new string[] { "ModBusSlaveDeviceProtocolConfigService" },
        Types = new Type[] { typeof(IModBusSlaveDeviceProtocolConfigService) }
    )]
    public class ModBusSlaveDeviceProtocolConfigServiceImpl : IModBusSlaveDeviceProtocolConfigService
    {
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
            JToken Protocol = null;
            foreach (JToken t in ProtocolList)
            {
                var name = t.Value<string>("Value");
                // Null or empty input matches nothing, since the only Value is non-empty, so the
                // method returns null instead of throwing.
                if(name == param)
                {
                    Protocol = t;
                    break;
                }
            }
            return Protocol;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ModBusSlaveDeviceProtocolConfigServiceImpl()
        {
            InitProtocolList();
        }

        /// <summary>
        /// 初始化协议列表
        /// </summary>
        private void InitProtocolList()
        {
            // Each construction starts from a new list that holds just this entry.
            ProtocolList = new JArray();
            JToken protocolTCP = new JObject();
            protocolTCP["OrderNumber"] = 0;
            protocolTCP["Name"] = "TCP";
            protocolTCP["Value"] = "MODBUS_TCP";
            ProtocolList.Add(protocolTCP);
        }
    }
}
