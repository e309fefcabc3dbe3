/*
 * Offers the two Modbus transport choices, TCP with Value "MODBUS_TCP" and RTU with Value
 * "MODBUS_RTU", each with a display Name and an OrderNumber. The constructor builds the list once.
 * GetProtocolList returns deep copies of both entries, and GetProtocolByValue returns a copy of
 * the first entry whose Value equals the argument, or null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSProtocolConfigService", Type = typeof(IMBSProtocolConfigService))]
    public class MBSProtocolConfigServiceImpl : IMBSProtocolConfigService
    {
        private List<JToken> ProtocolList;

        public JArray GetProtocolList()
        {
            JArray returnArray = new JArray();
            foreach(JToken item in ProtocolList)
            {
                JToken newItem = item.DeepClone();
                returnArray.Add(newItem);
            }
            return returnArray;
        }

        /// <summary>
        /// Matching uses the Value, not the display Name: "MODBUS_RTU" returns the RTU entry, while
        /// "ModBus RTU" returns null.
        /// </summary>
        public JToken GetProtocolByValue(string param)
        {
            JToken findResult = null;
            foreach(JToken item in ProtocolList)
            {
                string value = item.Value<string>("Value");
                if(value == param)
                {
                    // The clone stops callers from editing the stored entry.
                    findResult = item.DeepClone();
                    break;
                }
            }
            return findResult;
        }

        public MBSProtocolConfigServiceImpl()
        {
            InitProtocolList();
        }

        private void InitProtocolList()
        {
            ProtocolList = new List<JToken>();

            JToken tcpProtocolToken = new JObject();
            tcpProtocolToken["Name"] = "ModBus TCP";
            tcpProtocolToken["Value"] = "MODBUS_TCP";
            tcpProtocolToken["OrderNumber"] = 0;
            ProtocolList.Add(tcpProtocolToken);

            JToken rtuProtocolToken = new JObject();
            rtuProtocolToken["Name"] = "ModBus RTU";
            rtuProtocolToken["Value"] = "MODBUS_RTU";
            rtuProtocolToken["OrderNumber"] = 1;
            ProtocolList.Add(rtuProtocolToken);
        }
    }
}
