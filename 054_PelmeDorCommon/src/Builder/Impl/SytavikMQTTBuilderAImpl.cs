/*
 * Builds the Sytavik-type MQTT configuration from an MQTT record passed in by the caller, with no
 * database request of its own. A deep copy of the record is marked Enable = true, and the protocol
 * found under the record's Id is attached. The Id and the protocol's ArgumentList then go to the
 * system, publish and subscribe topic builders, whose non-empty results become SystemTopicList,
 * PUBTopicList and SUBTopicList.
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
    [AppService(Name = "SytavikMQTTBuilderA", Type = typeof(ISytavikMQTTBuilderA))]
    public class SytavikMQTTBuilderAImpl : ISytavikMQTTBuilderA
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("SytavikMQTTProtocolBuilder")]
        public ISytavikMQTTProtocolBuilder ProtocolBuilder;

        [AppResource("SytavikMQTTSystemTopicBuilder")]
        public ISytavikMQTTSystemTopicBuilder SystemTopicBuilder;

        [AppResource("SytavikMQTTPUBTopicBuilderA")]
        public ISytavikMQTTPUBTopicBuilderA PUBTopicBuilder;

        [AppResource("SytavikMQTTSUBTopicBuilderA")]
        public ISytavikMQTTSUBTopicBuilderA SUBTopicBuilder;

        public JToken GetMQTT(JToken param)
        {
            log.Debug("获取博远MQTT...");

            // Working on a copy keeps the caller's param unchanged; Enable is set to true on the
            // result whatever the record held.
            JToken mqttJToken = param.DeepClone();
            mqttJToken["Enable"] = true;

            // The record Id is both the protocol's parent key and the ParentId that every topic
            // builder receives.
            string parentID = param.Value<string>("Id");

            JToken protocolJToken = ProtocolBuilder.GetProtocolByParentId(parentID);
            JArray argumentList = null;
            if (protocolJToken != null)
            {
                argumentList = protocolJToken["ArgumentList"] as JArray;
                mqttJToken["Protocol"] = protocolJToken;
            }

            // Each builder gets a fresh parameter object. ArgumentList is set only when the
            // protocol had a non-empty one, so a missing protocol yields parameters with ParentId
            // alone.
            JToken topicParameter = new JObject();
            topicParameter["ParentId"] = parentID;
            if (argumentList != null && argumentList.Count > 0)
                topicParameter["ArgumentList"] = argumentList;
            JArray systemTopicList = SystemTopicBuilder.GetTopicList(topicParameter);
            // A null or empty list leaves the key absent rather than present and empty.
            if (systemTopicList != null && systemTopicList.Count > 0)
                mqttJToken["SystemTopicList"] = systemTopicList;

            JToken pubTopicParameter = new JObject();
            pubTopicParameter["ParentId"] = parentID;
            if (argumentList != null && argumentList.Count > 0)
                pubTopicParameter["ArgumentList"] = argumentList;
            JArray pubTopicList = PUBTopicBuilder.GetTopicList(pubTopicParameter);
            if (pubTopicList != null && pubTopicList.Count > 0)
                mqttJToken["PUBTopicList"] = pubTopicList;

            JToken subTopicParameter = new JObject();
            subTopicParameter["ParentId"] = parentID;
            if (argumentList != null && argumentList.Count > 0)
                subTopicParameter["ArgumentList"] = argumentList;
            JArray subTopicList = SUBTopicBuilder.GetTopicList(subTopicParameter);
            if (subTopicList != null && subTopicList.Count > 0)
                mqttJToken["SUBTopicList"] = subTopicList;






            log.Debug("获取完成");
            return mqttJToken;
        }
    }
}
