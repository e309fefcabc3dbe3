/*
 * Turns a stored MQTT record into its enabled, fully built form. A deep copy of the input gets
 * Enable set to true. It also gets the protocol that the builder matching MQTTType returns for the
 * record's Id, and the publish and subscribe topic lists built from that same Id. The protocol's
 * ArgumentList, when present and non-empty, is passed on to both topic builders, so the protocol
 * lookup has to come first. Each field is added only when its source is non-null and, for lists,
 * non-empty.
 */
using System;
using Mimevan.Tools.Bus.Local;
using NLog;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "DefaultMQTTBuilder", Type = typeof(IDefaultMQTTBuilder))]
    public class DefaultMQTTBuilderImpl : IDefaultMQTTBuilder
    {
        [AppResource("OneNetMQTTProtocolBuilder")]
        public IOneNetMQTTProtocolBuilder OneNetMQTTProtocolBuilder;

        [AppResource("AliyunMQTTProtocolBuilder")]
        public IAliyunMQTTProtocolBuilder AliyunMQTTProtocolBuilder;

        [AppResource("AzureMQTTProtocolBuilder")]
        public IAzureMQTTProtocolBuilder AzureMQTTProtocolBuilder;

        [AppResource("ZallanexMQTTProtocolBuilder")]
        public IZallanexMQTTProtocolBuilder ZallanexMQTTProtocolBuilder;

        [AppResource("DefaultMQTTPUBTopicBuilder")]
        public IDefaultMQTTPUBTopicBuilder PUBTopicBuilder;

        [AppResource("DefaultMQTTSUBTopicBuilder")]
        public IDefaultMQTTSUBTopicBuilder SUBTopicBuilder;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetMQTT(JToken param)
        {
            log.Debug("获取默认MQTT...");
            // Works on a deep copy so the caller's token stays unchanged; every addition goes to
            // the copy.
            JToken modifyJToken = param.DeepClone();
            modifyJToken["Enable"] = true;
            // Id is the parent key for the protocol lookup and for both topic lists.
            string id = param.Value<string>("Id");
            string mqttType = param.Value<string>("MQTTType");
            JToken mqttProtocol = null;
            if (mqttType == MQTTTypeEnum.OneNet)
            {
                mqttProtocol = OneNetMQTTProtocolBuilder.GetProtocolByParentId(id);
            }
            else if (mqttType == MQTTTypeEnum.Aliyun)
            {
                mqttProtocol = AliyunMQTTProtocolBuilder.GetProtocolByParentId(id);
            }
            else if (mqttType == MQTTTypeEnum.Azure)
            {
                mqttProtocol = AzureMQTTProtocolBuilder.GetProtocolByParentId(id);
            }
            else if (mqttType == MQTTTypeEnum.Zallanex)
            {
                mqttProtocol = ZallanexMQTTProtocolBuilder.GetProtocolByParentId(id);
            }
            else
            {
                // An unrecognised MQTTType leaves the protocol null, so no Protocol field is set
                // and the topic builders get no ArgumentList.
                mqttProtocol = null;
            }

            JArray argumentList = null;
            if (mqttProtocol != null)
            {
                // The as cast yields null when ArgumentList is missing or is not an array.
                argumentList = mqttProtocol["ArgumentList"] as JArray;
                modifyJToken["Protocol"] = mqttProtocol;
            }

            // The PUB and SUB builders each get their own parameter object holding ParentId and,
            // only for a non-empty argument list, the ArgumentList.
            JToken pubParam = new JObject();
            pubParam["ParentId"] = id;
            if (argumentList != null && argumentList.Count > 0)
            {
                pubParam["ArgumentList"] = argumentList;
            }

            JArray pubTopicList = PUBTopicBuilder.GetTopicList(pubParam);
            // A null or empty result leaves PUBTopicList absent from the output rather than set to
            // an empty array.
            if (pubTopicList != null && pubTopicList.Count > 0)
            {
                modifyJToken["PUBTopicList"] = pubTopicList;
            }

            JToken subParam = new JObject();
            subParam["ParentId"] = id;
            if (argumentList != null && argumentList.Count > 0)
            {
                subParam["ArgumentList"] = argumentList;
            }

            JArray subTopicList = SUBTopicBuilder.GetTopicList(subParam);
            if (subTopicList != null && subTopicList.Count > 0)
            {
                modifyJToken["SUBTopicList"] = subTopicList;
            }

            log.Debug("获取完成");
            // Returns the copy; param itself is only read.
            return modifyJToken;
        }
    }
}
