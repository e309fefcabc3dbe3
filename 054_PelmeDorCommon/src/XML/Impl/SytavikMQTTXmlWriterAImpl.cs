/*
 * Assembles an MQTT element from a complete MQTT JSON view by handing each part to an injected
 * writer. The Protocol object goes to the protocol writer, and the SystemTopicList, PUBTopicList
 * and SUBTopicList arrays go to the system, publish and subscribe writers. Topic nodes are wrapped
 * in SYS, PUB and SUB group elements, which are added in that order after the protocol node. The
 * four writer fields must be set before ToNode handles a view containing the matching keys.
 */
namespace PelmeDor.Common.XML.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using NLog;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Xml;

    [AppService(Name = "SytavikMQTTXmlWriterA", Type = typeof (ISytavikMQTTXmlWriterA))]
    public class SytavikMQTTXmlWriterAImpl : ISytavikMQTTXmlWriterA
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        //  创恒MQTT协议XML写入器A
        [AppResource("SytavikMQTTProtocolXmlWriterA")]
        public ISytavikMQTTProtocolXmlWriterA ProtocolXmlWriter;
        //  创恒MQTT系统主题XML写入器A
        [AppResource("SytavikMQTTSystemTopicXmlWriterA")]
        public ISytavikMQTTSystemTopicXmlWriterA SystemTopicXmlWriter;
        //  创恒MQTT发布主题XML写入器A
        [AppResource("SytavikMQTTPUBTopicXmlWriterA")]
        public ISytavikMQTTPUBTopicXmlWriterA PUBTopicXmlWriter;
        //  创恒MQTT订阅主题XML写入器A
        [AppResource("SytavikMQTTSUBTopicXmlWriterA")]
        public ISytavikMQTTSUBTopicXmlWriterA SUBTopicXmlWriter;

        /// <summary>
        ///     将创恒MQTT视图转化为创恒MQTT节点.
        /// </summary>
        /// <param name="doc">
        ///     PelmeDor XML文档.
        /// </param>
        /// <param name="parentNode">
        ///     父节点.
        /// </param>
        /// <param name="mqttJToken">
        ///     创恒MQTT视图.
        /// </param>
        /// <returns>
        ///     MQTT节点.
        /// </returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken mqttJToken)
        {
            // 日志
            log.Debug("将创恒MQTT视图转化为创恒MQTT节点...");
            // 包含协议、系统主题组、发布主题组、订阅主题组的信息
            XmlNode mqttNode = doc.CreateElement("MQTT");
            // The enable attribute follows the view's Enable flag ("1" unless it is false); the
            // type attribute is fixed at "4", whatever the view holds.
            XmlAttribute mqttEnableAtt = doc.CreateAttribute("enable");
            // For example, Enable false gives "0". Enable true, a missing Enable, or the string
            // "false" give "1", because that string is a String token rather than a Boolean.
            JToken enableJToken = mqttJToken["Enable"];
            mqttEnableAtt.Value = (enableJToken != null && enableJToken.Type == JTokenType.Boolean && !(bool)enableJToken) ? "0" : "1";
            mqttNode.Attributes.Append(mqttEnableAtt);
            XmlAttribute mqttTypeAtt = doc.CreateAttribute("type");
            // The type value is taken from the MQTTTypeEnum.Sytavik constant.
            mqttTypeAtt.Value = MQTTTypeEnum.Sytavik;
            mqttNode.Attributes.Append(mqttTypeAtt);

            // 协议
            JToken protocolJToken = mqttJToken["Protocol"];
            // A missing Protocol key skips the protocol node entirely, and a null result from the
            // protocol writer is skipped as well.
            if (protocolJToken != null)
            {
                //  创建节点
                XmlNode protocolNode = ProtocolXmlWriter.ToNode(doc, mqttNode, protocolJToken);
                //  添加节点
                if (protocolNode != null)
                {
                    mqttNode.AppendChild(protocolNode);
                }
            }

            // 系统主题组
            JArray systemTopicListJToken = mqttJToken["SystemTopicList"] as JArray;
            // The SYS group is created only for a non-empty array. Once created, it is appended
            // even if the system writer returns null or no nodes, which leaves an empty SYS
            // element.
            if ((systemTopicListJToken != null) && (systemTopicListJToken.Count > 0))
            {
                XmlNode systemNode = doc.CreateElement("SYS");

                // mqttNode is passed as the parent, while the returned nodes are placed inside
                // systemNode.
                List<XmlNode> topicNodeList = SystemTopicXmlWriter.ToNode(doc, mqttNode, systemTopicListJToken);
                if ((topicNodeList != null) && (topicNodeList.Count > 0))
                {
                    foreach (XmlNode topicNode in topicNodeList)
                    {
                        systemNode.AppendChild(topicNode);
                    }
                }

                mqttNode.AppendChild(systemNode);
            }

            // 发布主题组
            JArray pubTopicListJToken = mqttJToken["PUBTopicList"] as JArray;
            // PUB follows the same rule: an absent key, a non-array value or an empty array
            // produces no PUB element.
            if ((pubTopicListJToken != null) && (pubTopicListJToken.Count > 0))
            {
                XmlNode pubNode = doc.CreateElement("PUB");

                List<XmlNode> topicNodeList = PUBTopicXmlWriter.ToNode(doc, mqttNode, pubTopicListJToken);
                if ((topicNodeList != null) && (topicNodeList.Count > 0))
                {
                    foreach (XmlNode topicNode in topicNodeList)
                    {
                        pubNode.AppendChild(topicNode);
                    }
                }

                mqttNode.AppendChild(pubNode);
            }

            // 订阅主题组
            JArray subTopicListJToken = mqttJToken["SUBTopicList"] as JArray;
            // SUB follows the same rule and is added last, after SYS and PUB.
            if ((subTopicListJToken != null) && (subTopicListJToken.Count > 0))
            {
                XmlNode subNode = doc.CreateElement("SUB");

                List<XmlNode> topicNodeList = SUBTopicXmlWriter.ToNode(doc, mqttNode, subTopicListJToken);
                if ((topicNodeList != null) && (topicNodeList.Count > 0))
                {
                    foreach (XmlNode topicNode in topicNodeList)
                    {
                        subNode.AppendChild(topicNode);
                    }
                }

                mqttNode.AppendChild(subNode);
            }

            log.Debug("转化完成");

            // The MQTT element is returned without being inserted under parentNode, so the caller
            // must attach it.
            return mqttNode;
        }
    }
}
