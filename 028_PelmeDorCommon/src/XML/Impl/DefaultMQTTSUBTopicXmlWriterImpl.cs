/*
 * Builds TOPIC XML elements from subscribe-topic JSON views, writing only name, qos and slot, the
 * attributes the subscribe reader reads back. The list overload converts each token through the
 * single-token overload, and the nodes are returned without being attached to parentNode.
 */
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "DefaultMQTTSUBTopicXmlWriter", Type = typeof(IDefaultMQTTSUBTopicXmlWriter))]
    public class DefaultMQTTSUBTopicXmlWriterImpl : IDefaultMQTTSUBTopicXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// An empty input array gives null, not an empty list.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray topicJArray)
        {
            log.Debug("将默认MQTT主题视图列表转化为默认MQTT主题节点列表");
            List<XmlNode> topicNodeList = new List<XmlNode>();
            foreach (JToken topicToken in topicJArray)
            {
                XmlNode topicNode = ToNode(doc, parentNode, topicToken);
                if (topicNode != null)
                {
                    topicNodeList.Add(topicNode);
                }
            }
            log.Debug("转化完成");
            if (topicNodeList.Count > 0)
            {
                return topicNodeList;
            }
            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken topicJToken)
        {
            log.Debug("将默认MQTT主题视图转化为默认MQTT主题节点");
            XmlNode topicNode = doc.CreateElement("TOPIC");
            //订阅主题名称
            string topicUrl = topicJToken.Value<string>("Url");
            XmlAttribute urlAttr = doc.CreateAttribute("name");
            urlAttr.Value = topicUrl;
            topicNode.Attributes.Append(urlAttr);
            //订阅主题服务质量
            string topicQoS = topicJToken.Value<string>("QoS");
            XmlAttribute qosAttr = doc.CreateAttribute("qos");
            qosAttr.Value = topicQoS;
            topicNode.Attributes.Append(qosAttr);
            //订阅主题序号
            int topicOrderNumber = topicJToken.Value<int>("OrderNumber");
            XmlAttribute slotAttr = doc.CreateAttribute("slot");
            slotAttr.Value = topicOrderNumber.ToString();
            topicNode.Attributes.Append(slotAttr);
            log.Debug("转化完成");
            return topicNode;
        }
    }
}
