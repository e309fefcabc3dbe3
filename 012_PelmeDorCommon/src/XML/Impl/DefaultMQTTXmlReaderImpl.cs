/*
 * Turns one MQTT XML element into its JSON view for the default types. ToView reads the enable and
 * type attributes and has the protocol reader that matches the type parse the same element. The
 * PUB and SUB topic readers then convert the TOPIC children found under PUB and SUB.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using NLog;

using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "DefaultMQTTXmlReader", Type = typeof(IDefaultMQTTXmlReader))]
    public class DefaultMQTTXmlReaderImpl : IDefaultMQTTXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource("OneNetMQTTProtocolXmlReader")] public IOneNetMQTTProtocolXmlReader OneNetProtocolXmlReader;

        [AppResource("AliyunMQTTProtocolXmlReader")] public IAliyunMQTTProtocolXmlReader AliyunProtocolXmlReader;

        [AppResource("AzureMQTTProtocolXmlReader")] public IAzureMQTTProtocolXmlReader AzureProtocolXmlReader;

        [AppResource("ZallanexMQTTProtocolXmlReader")] public IZallanexMQTTProtocolXmlReader ZallanexProtocolXmlReader;

        [AppResource("DefaultMQTTPUBTopicXmlReader")] public IDefaultMQTTPUBTopicXmlReader PUBTopicXmlReader;

        [AppResource("DefaultMQTTSUBTopicXmlReader")] public IDefaultMQTTSUBTopicXmlReader SUBTopicXmlReader;

        public Newtonsoft.Json.Linq.JToken ToView(XmlNode param)
        {
            log.Debug("将默认MQTT节点转化为默认MQTT视图...");
            Newtonsoft.Json.Linq.JToken jToken = new Newtonsoft.Json.Linq.JObject();

            // Only an enable value of exactly "1" gives true. "0", "true" and a missing attribute
            // all give false, and a missing attribute also logs a warning.
            bool enable = false;
            var att = param.Attributes["enable"];
            if (att != null)
            {
                String val = att.Value;
                enable = (val == "1");
            }
            else
            {
                log.Warn("无法读取MQTT节点的enable属性");
            }

            jToken["Enable"] = enable;

            // A missing type attribute falls back to OneNet, so <MQTT enable="1"> with no type is
            // parsed by the OneNet protocol reader.
            String mqttType = MQTTTypeEnum.OneNet;
            XmlAttribute att2 = param.Attributes["type"];
            if (att2 != null)
            {
                mqttType = att2.Value;
            }
            else
            {
                log.Warn("无法读取MQTT节点的type属性");
            }

            jToken["MQTTType"] = mqttType;

            // An unrecognised type is logged, and the view gets a null Protocol instead of the
            // method failing.
            Newtonsoft.Json.Linq.JToken protocolJToken = null;
            if (mqttType == MQTTTypeEnum.OneNet)
            {
                protocolJToken = OneNetProtocolXmlReader.ToView(param);
            }
            else if (mqttType == MQTTTypeEnum.Aliyun)
            {
                protocolJToken = AliyunProtocolXmlReader.ToView(param);
            }
            else if (mqttType == MQTTTypeEnum.Azure)
            {
                protocolJToken = AzureProtocolXmlReader.ToView(param);
            }
            else if (mqttType == MQTTTypeEnum.Zallanex)
            {
                protocolJToken = ZallanexProtocolXmlReader.ToView(param);
            }
            else
            {
                log.Error("无法识别的MQTT类型：" + mqttType);
            }

            jToken["Protocol"] = protocolJToken;

            // Paths are relative to the MQTT element, so only TOPIC elements directly under its
            // PUB children are read.
            XmlNodeList xmlNodePUBList = param.SelectNodes("PUB/TOPIC");
            if (xmlNodePUBList != null)
            {
                Newtonsoft.Json.Linq.JArray pubJArray = PUBTopicXmlReader.ToView(xmlNodePUBList);
                if (pubJArray != null && pubJArray.Count > 0)
                {
                    // The list key is set only for a non-empty result, so a view without topics
                    // lacks PUBTopicList instead of holding an empty array. The writer skips
                    // absent and empty lists alike.
                    jToken["PUBTopicList"] = pubJArray;
                }
            }

            XmlNodeList xmlNodeSUBList = param.SelectNodes("SUB/TOPIC");
            if (xmlNodeSUBList != null)
            {
                Newtonsoft.Json.Linq.JArray subJArray = SUBTopicXmlReader.ToView(xmlNodeSUBList);
                if (subJArray != null && subJArray.Count > 0)
                {
                    jToken["SUBTopicList"] = subJArray;
                }
            }

            log.Debug("转化完成");
            return jToken;
        }
    }
}
