/*
 * Assembles one JSON token describing the Sytavik-type MQTT connection of the device returned by
 * /CPU/GetCPU. It first asks the server client for that device. It then asks for the MQTT record
 * whose parent is the device's Id. Only when the record's MQTTType matches does it build on a deep
 * copy: it attaches the protocol found under the MQTT Id, and passes that protocol's ArgumentList
 * and the MQTT Id to the history, system and normal topic builders. Their non-empty lists are
 * added as HistoryTopicList, SystemTopicList and NormalTopicList.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.CSS.Local;


namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "SytavikMQTTBuidlerB", Type = typeof(ISytavikMQTTBuidlerB))]
    public class SytavikMQTTBuidlerBImpl : ISytavikMQTTBuidlerB
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Filled through the AppResource attribute and used for both database requests in GetMQTT.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("SytavikMQTTProtocolBuilder")]
        public ISytavikMQTTProtocolBuilder ProtocolBuilder;

        [AppResource("SytavikMQTTHistoryTopicBuilderB")]
        public ISytavikMQTTHistoryTopicBuilderB HistoryTopicBuilder;

        [AppResource("SytavikMQTTSystemTopicBuilder")]
        public ISytavikMQTTSystemTopicBuilder SystemTopicBuilder;

        [AppResource("SytavikMQTTNormalTopicBuilderB")]
        public ISytavikMQTTNormalTopicBuilderB NormalTopicBuilder;

        /// <summary>
        /// Returns null when either request fails, returns nothing, or the MQTT type does not
        /// match; request errors are only logged in the Error callbacks, not rethrown.
        /// </summary>
        public JToken GetMQTT()
        {
            log.Debug("获取博远MQTT...");


            JToken mqttJToken = null;





            log.Debug("调用数据库模块获取控制器设备");
            // deviceJToken is set only inside the Success callback, so the null check after
            // Request sees the device only if that callback has run by then; a result that is not
            // a JToken also leaves it null.
            JToken deviceJToken = null;
            ServerClient.CreateRequest("/CPU/GetCPU", null).Success((object deviceObject)=> 
            {
                log.Debug("数据库模块成功获取控制器设备");
                deviceJToken = deviceObject as JToken;
            }).Error((Exception ex)=> 
            {
                log.Error(ex, "数据库模块未能成功获取控制器设备");
            }).Request();
            if(deviceJToken!= null)
            {
                // The device Id becomes the parent key for the MQTT lookup.
                string deviceID = deviceJToken.Value<string>("Id");
                log.Debug("调用数据库模块获取MQTT");
                JToken mqttJArray = null;
                ServerClient.CreateRequest("/MQTT/GetMQTTByParentId", deviceID).Success((object mqttObject) =>
                {
                    log.Debug("数据库模块成功获取MQTT");
                    mqttJArray = mqttObject as JToken;
                }).Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取MQTT");
                }).Request();
                if (mqttJArray != null)
                {
                    // The fetched record is read as a single object; its MQTTType alone decides
                    // whether anything is built, and any other type leaves the result null.
                    string mqttType = mqttJArray.Value<string>("MQTTType");
                    if (mqttType == MQTTTypeEnum.Sytavik)
                    {
                        // A deep copy lets the Protocol and topic list keys go onto a new token
                        // rather than onto the object the server client returned.
                        mqttJToken = mqttJArray.DeepClone();

                        string mqttID = mqttJToken.Value<string>("Id");
                        // The protocol is looked up by the MQTT Id. When none is found, no
                        // Protocol key is added and argumentList stays null, so the topic
                        // parameters below carry only ParentId.
                        JToken protocolJToken = ProtocolBuilder.GetProtocolByParentId(mqttID);
                        JArray argumentList = null;
                        if (protocolJToken != null)
                        {
                            argumentList = protocolJToken["ArgumentList"] as JArray;
                            mqttJToken["Protocol"] = protocolJToken;
                        }

                        // The history builder reads its fields straight from the protocol token,
                        // not from a parameter object like the system and normal builders.
                        JArray historyTopicJArray = HistoryTopicBuilder.GetTopicList(protocolJToken);
                        // A null or empty list leaves the key out entirely rather than writing an
                        // empty array.
                        if (historyTopicJArray != null && historyTopicJArray.Count > 0)
                            mqttJToken["HistoryTopicList"] = historyTopicJArray;

                        // The system and normal builders each get their own parameter object with
                        // the MQTT Id as ParentId; ArgumentList is included only when it has at
                        // least one entry.
                        JToken systemTopicParameter = new JObject();
                        systemTopicParameter["ParentId"] = mqttID;
                        if (argumentList != null && argumentList.Count > 0)
                            systemTopicParameter["ArgumentList"] = argumentList;
                        JArray systemTopicJArray = SystemTopicBuilder.GetTopicList(systemTopicParameter);
                        if (systemTopicJArray != null && systemTopicJArray.Count > 0)
                            mqttJToken["SystemTopicList"] = systemTopicJArray;

                        JToken normalTopicParameter = new JObject();
                        normalTopicParameter["ParentId"] = mqttID;
                        if (argumentList != null && argumentList.Count > 0)
                            normalTopicParameter["ArgumentList"] = argumentList;
                        JArray normalTopicJArray = NormalTopicBuilder.GetTopicList(normalTopicParameter);
                        if (normalTopicJArray != null && normalTopicJArray.Count > 0)
                            mqttJToken["NormalTopicList"] = normalTopicJArray;
                    }
                }
            }




            log.Debug("获取完成");
            return mqttJToken;
        }
    }
}
