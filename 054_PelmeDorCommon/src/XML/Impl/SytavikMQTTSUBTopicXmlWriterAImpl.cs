/*
 * Rebuilds subscribe-topic TOPIC elements from JSON views. It writes only the name and slot
 * attributes, the two keys the subscribe reader produces. Elements are created through doc but not
 * inserted into the tree. The list overload returns them in order, or null for an empty array.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTSUBTopicXmlWriterA", Type = typeof(ISytavikMQTTSUBTopicXmlWriterA))]
    public class SytavikMQTTSUBTopicXmlWriterAImpl : ISytavikMQTTSUBTopicXmlWriterA
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// A null array throws on the foreach. Entries come back in the same order as the array.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray topicJArray)
        {
            log.Debug("将博远MQTT订阅主题视图列表转化为博远MQTT订阅主题节点列表...");

            List<XmlNode> nodeList = new List<XmlNode>();

            foreach (JToken jToken in topicJArray)
            {
                XmlNode otherTopicNode = ToNode(doc, parentNode, jToken);
                if(otherTopicNode != null)
                {
                    nodeList.Add(otherTopicNode);
                }
            }

            log.Debug("转化完成");

            if(nodeList.Count > 0)
            {
                return nodeList;
            }

            return null;
        }

        /// <summary>
        /// Creates a detached TOPIC element, which the caller is expected to insert.
        /// </summary>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken topicJToken)
        {
            log.Debug("将博远MQTT订阅主题视图转化为博远MQTT订阅主题节点");

            XmlNode node = doc.CreateElement("TOPIC");

            string prefix = topicJToken.Value<string>("Prefix");
            XmlAttribute prefixAtt = doc.CreateAttribute("name");
            prefixAtt.Value = prefix;
            node.Attributes.Append(prefixAtt);

            // The integer OrderNumber is rendered as text for the slot attribute, so 2 becomes
            // "2".
            string slot = topicJToken.Value<string>("OrderNumber");
            XmlAttribute slotAtt = doc.CreateAttribute("slot");
            slotAtt.Value = slot;
            node.Attributes.Append(slotAtt);

            log.Debug("转化完成");

            return node;
        }
    }
}
