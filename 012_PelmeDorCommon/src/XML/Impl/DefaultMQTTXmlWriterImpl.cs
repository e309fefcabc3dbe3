/*
 * Builds the MQTT XML element for a default-type JSON view, the reverse of the default reader.
 * ToNode writes the enable and type attributes and appends the element returned by the protocol
 * writer that matches MQTTType. It wraps topic nodes in PUB and SUB child elements, which the
 * reader later finds through PUB/TOPIC and SUB/TOPIC. The returned element is not attached to
 * parentNode here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using NLog;

using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "DefaultMQTTXmlWriter", Type = typeof(IDefaultMQTTXmlWriter))]
    public class DefaultMQTTXmlWriterImpl : IDefaultMQTTXmlWriter
    {

        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource("OneNetMQTTProtocolXmlWriter")] public IOneNetMQTTProtocolXmlWriter OneNetProtocolXmlWriter;
        [AppResource("AliyunMQTTProtocolXmlWriter")] public IAliyunMQTTProtocolXmlWriter AliyunProtocolXmlWriter;

        [AppResource("AzureMQTTProtocolXmlWriter")] public IAzureMQTTProtocolXmlWriter AzureProtocolXmlWriter;

        [AppResource("ZallanexMQTTProtocolXmlWriter")] public IZallanexMQTTProtocolXmlWriter ZallanexProtocolXmlWriter;

        [AppResource("DefaultMQTTPUBTopicXmlWriter")] public IDefaultMQTTPUBTopicXmlWriter PUBTopicXmlWriter;

        [AppResource("DefaultMQTTSUBTopicXmlWriter")] public IDefaultMQTTSUBTopicXmlWriter SUBTopicXmlWriter;

        /// <summary>
        /// Every node is created from doc, so the result belongs to that document.
        /// </summary>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, Newtonsoft.Json.Linq.JToken mqttJToken)
        {
            log.Debug("将默认MQTT视图转化为默认MQTT节点...");
            XmlNode mqttNode = doc.CreateElement("MQTT");
            // Enable is written as "0" when the view holds false, otherwise as "1".
            XmlAttribute att = doc.CreateAttribute("enable");
            // A missing Enable, or one stored as the string "false", is not a Boolean token, so
            // both are written as "1".
            Newtonsoft.Json.Linq.JToken enableJToken = mqttJToken["Enable"];
            att.Value = (enableJToken != null && enableJToken.Type == Newtonsoft.Json.Linq.JTokenType.Boolean && !(bool)enableJToken) ? "0" : "1";
            mqttNode.Attributes.Append(att);

            // MQTTType is copied as is, and the reader uses it to choose the protocol reader
            // again.
            String mqttType = mqttJToken.Value<String>("MQTTType");
            XmlAttribute att2 = doc.CreateAttribute("type");
            att2.Value = mqttType;
            mqttNode.Attributes.Append(att2);

            Newtonsoft.Json.Linq.JToken protocolJToken = mqttJToken["Protocol"];
            // Protocol is written only when present and only for a recognised type. An unknown
            // type is logged, and the element gets no protocol child.
            if (protocolJToken != null)
            {
                XmlNode protocolNode = null;
                if (mqttType == MQTTTypeEnum.OneNet)
                {
                    protocolNode = OneNetProtocolXmlWriter.ToNode(doc, mqttNode, protocolJToken);
                }
                else if (mqttType == MQTTTypeEnum.Aliyun)
                {
                    protocolNode = AliyunProtocolXmlWriter.ToNode(doc, mqttNode, protocolJToken);
                }
                else if (mqttType == MQTTTypeEnum.Azure)
                {
                    protocolNode = AzureProtocolXmlWriter.ToNode(doc, mqttNode, protocolJToken);
                }
                else if (mqttType == MQTTTypeEnum.Zallanex)
                {
                    protocolNode = ZallanexProtocolXmlWriter.ToNode(doc, mqttNode, protocolJToken);
                }
                else
                {
                    log.Error("无法识别的MQTT类型：" + mqttType);
                }

                if (protocolNode != null)
                {
                    mqttNode.AppendChild(protocolNode);
                }
            }

            Newtonsoft.Json.Linq.JArray pubJArray = mqttJToken["PUBTopicList"] as Newtonsoft.Json.Linq.JArray;
            if (pubJArray != null && pubJArray.Count > 0)
            {
                XmlNode pubNode = doc.CreateElement("PUB");
                // The topic writer gets the PUB element as its parent, but the nodes it returns
                // are appended here, in list order.
                List<XmlNode> pubTopicNodeList = PUBTopicXmlWriter.ToNode(doc, pubNode, pubJArray);
                if (pubTopicNodeList != null && pubTopicNodeList.Count > 0)
                {
                    foreach (XmlNode pubTopicNode in pubTopicNodeList)
                    {
                        pubNode.AppendChild(pubTopicNode);
                    }
                }
                // PUB is appended whenever the list is non-empty, even if the writer returns no
                // nodes, which leaves an empty <PUB/>.
                mqttNode.AppendChild(pubNode);
            }

            // SUB follows the same rules as PUB and is appended after it, so when both exist PUB
            // comes before SUB.
            Newtonsoft.Json.Linq.JArray subJArray = mqttJToken["SUBTopicList"] as Newtonsoft.Json.Linq.JArray;
            if (subJArray != null && subJArray.Count > 0)
            {
                XmlNode subNode = doc.CreateElement("SUB");
                List<XmlNode> subTopicNodeList = SUBTopicXmlWriter.ToNode(doc, subNode, subJArray);
                if (subTopicNodeList != null && subTopicNodeList.Count > 0)
                {
                    foreach (XmlNode subTopicNode in subTopicNodeList)
                    {
                        subNode.AppendChild(subTopicNode);
                    }
                }
                mqttNode.AppendChild(subNode);
            }

            log.Debug("转化完成");
            return mqttNode;
        }
    }
}
