/*
 * Provides the three MQTT quality-of-service levels as a fixed list whose names come from the
 * language helper. The constructor fills the list once. GetAllQosList returns deep copies of all
 * three in order, and GetQoSByValue returns a copy of the first entry whose Value string equals
 * the argument, or null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MQTTQoSConfigService", Type = typeof(IMQTTQoSConfigService))]
    public class MQTTQoSConfigServiceImpl : IMQTTQoSConfigService
    {
        /// <summary>
        /// Built once in the constructor and only read afterwards by this class.
        /// </summary>
        private List<JToken> QoSList;
        public JArray GetAllQosList()
        {
            //将列表转化为数组
            JArray temp = new JArray();
            foreach (var qos in QoSList)
            {
                var qosCopy = qos.DeepClone();
                temp.Add(qosCopy);
            }

            return temp;
        }

        public JToken GetQoSByValue(string param)
        {
            JToken result = null;
            foreach (var qos in QoSList)
            {
                var value = qos.Value<string>("Value");
                // Values are the strings "0", "1" and "2", so the argument must match exactly; "1"
                // returns the second entry.
                if (value == param)
                {
                    result = qos.DeepClone();
                    break;
                }
            }

            return result;
        }

        public MQTTQoSConfigServiceImpl()
        {
            //初始化QoS的列表
            InitQoSList();
        }

        private void InitQoSList()
        {
            //至多一次
            var name1 = TATKConfiguration.LanguageHelper.Translate("${MQTT.QoS.MostOnce}");
            // 至少一次
            var name2 = TATKConfiguration.LanguageHelper.Translate("${MQTT.QoS.LeastOnce}");
            var name3 = TATKConfiguration.LanguageHelper.Translate("${MQTT.QoS.OnlyOneTime}");
            //初始化列表
            QoSList = new List<JToken>();
            //QoS 0
            JToken qos1 = new JObject();
            qos1["Name"] = name1;
            // Value and OrderNumber both follow the QoS level number, which is 0 for this first
            // entry.
            qos1["Value"] = "0";
            qos1["OrderNumber"] = 0;
            QoSList.Add(qos1);
            //QoS 1
            JToken qos2 = new JObject();
            qos2["Name"] = name2;
            qos2["Value"] = "1";
            qos2["OrderNumber"] = 1;
            QoSList.Add(qos2);
            //QoS 2
            JToken qos3 = new JObject();
            qos3["Name"] = name3;
            qos3["Value"] = "2";
            qos3["OrderNumber"] = 2;
            QoSList.Add(qos3);
        }
    }
}
