/*
 * Writes system-topic JSON views back out as TOPIC elements with name, count and slot attributes.
 * It delegates VariableList to the injected system-variable writer, whose VAR elements become
 * children of each TOPIC. The list overload calls the single-token overload per entry. The results
 * are detached elements that the caller must insert into the document.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTSystemTopicXmlWriterA", Type = typeof(ISytavikMQTTSystemTopicXmlWriterA))]
    public class SytavikMQTTSystemTopicXmlWriterAImpl : ISytavikMQTTSystemTopicXmlWriterA
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected system-variable writer. It must be resolved before any view carrying a
        /// non-empty VariableList is written.
        /// </summary>
        [AppResource("SytavikMQTTSystemVariableXmlWriterA")]
        public ISytavikMQTTSystemVariableXmlWriterA VariableXmlWriter;
        /// <summary>
        /// Keeps array order and returns null for an empty array. A null array throws on the
        /// foreach.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray topicJArray)
        {
            log.Debug("将博远MQTT系统主题视图列表转化为博远MQTT系统主题节点列表...");

            List<XmlNode> nodeList = new List<XmlNode>();

            foreach (JToken jToken in topicJArray)
            {
                XmlNode otherTopicNode = ToNode(doc, parentNode, jToken);
                if (otherTopicNode != null)
                {
                    nodeList.Add(otherTopicNode);
                }
            }

            log.Debug("转化完成");

            if (nodeList.Count > 0)
            {
                return nodeList;
            }

            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken topicJToken)
        {
            log.Debug("将博远MQTT系统主题视图转化为博远MQTT系统主题节点");

            XmlNode node = doc.CreateElement("TOPIC");

            string prefix = topicJToken.Value<string>("Prefix");
            XmlAttribute prefixAtt = doc.CreateAttribute("name");
            prefixAtt.Value = prefix;
            node.Attributes.Append(prefixAtt);

            string count = topicJToken.Value<string>("Count");
            XmlAttribute countAtt = doc.CreateAttribute("count");
            countAtt.Value = count;
            node.Attributes.Append(countAtt);

            // OrderNumber is an integer in the view and is converted to text, so 4 becomes "4".
            string slot = topicJToken.Value<string>("OrderNumber");
            XmlAttribute slotAtt = doc.CreateAttribute("slot");
            slotAtt.Value = slot;
            node.Attributes.Append(slotAtt);

            JArray variableList = topicJToken["VariableList"] as JArray;
            if (variableList != null && variableList.Count > 0)
            {
                // The new TOPIC node is passed as the parent, and every returned VAR node is
                // appended beneath it in order.
                List<XmlNode> variableNodeList = VariableXmlWriter.ToNode(doc, node, variableList);
                if (variableNodeList != null && variableNodeList.Count > 0)
                {
                    foreach (XmlNode variableNode in variableNodeList)
                    {
                        node.AppendChild(variableNode);
                    }
                }
            }

            log.Debug("转化完成");

            return node;
        }
    }
}
