/*
 * Holds the two supported Modbus protocol entries, built once in the constructor, and serves them
 * either as a full list or by matching value. Each entry carries Name, Value and OrderNumber, with
 * Value taken from ModbusProtocolEnum and compared as a string during lookups. Results are deep
 * clones, so callers cannot alter the stored entries.
 */
using System;
using System.Collections.Generic;
using ValriNia.P500.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Name = "ModbusProtocolConfigService", Type = typeof(IModbusProtocolConfigService))]
    public class ModbusProtocolConfigServiceImpl : IModbusProtocolConfigService
    {


        private List<JToken> ProtocolList;

        /// <summary>
        /// 获取所有的协议列表
        /// </summary>
        /// <returns>协议列表</returns>
        public JArray GetProtocolList()
        {
            JArray data = new JArray();
            foreach (JToken sp in this.ProtocolList)
            {
                JToken info = sp.DeepClone();
                data.Add(info);
            }
            return data;
        }

        /// <summary>
        /// 根据协议的值获取对应的协议
        /// </summary>
        /// <param name="param">协议的值</param>
        /// <returns>指定的协议</returns>
        public JToken GetProtocolByValue(string param)
        {

            JToken data = null;

            foreach (JToken sp in this.ProtocolList)
            {
                // Value<string> reads the stored value as text, so param must match the text form
                // of the ModbusProtocolEnum member. The first match is cloned, and no match yields
                // null.
                string value = sp.Value<string>("Value");

                if (value == param)
                {
                    data = sp.DeepClone();
                    break;
                }
            }

            return data;
        }

        public ModbusProtocolConfigServiceImpl()
        {
            InitProtocolList();
        }


        private void InitProtocolList()
        {

            this.ProtocolList = new List<JToken>();

            JToken tcp = new JObject();
            tcp["Name"] = "TRUBUS TCP";
            // OrderNumber gives the first entry 0 and the second entry 1, matching their position
            // in the list.
            tcp["Value"] = ModbusProtocolEnum.TRUBUSTCP;
            tcp["OrderNumber"] = 0;
            this.ProtocolList.Add(tcp);

            JToken rtu = new JObject();
            rtu["Name"] = "TRUBUS RTU";
            rtu["Value"] = ModbusProtocolEnum.TRUBUSRTU;
            rtu["OrderNumber"] = 1;
            this.ProtocolList.Add(rtu);



        }


    }
}
