/*
 * Turns publish-topic JSON views back into TOPIC elements, the reverse of the matching reader. The
 * list overload calls the single-token overload for each entry. That overload writes the name,
 * count and slot attributes and passes VariableList to the injected VariableXmlWriter. The
 * returned VAR elements are attached under the new TOPIC. The TOPIC elements themselves are
 * created through doc but are not inserted into the tree here, so the caller appends them.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTPUBTopicXmlWriterA", Type = typeof(ISytavikMQTTPUBTopicXmlWriterA))]
    public class SytavikMQTTPUBTopicXmlWriterAImpl : ISytavikMQTTPUBTopicXmlWriterA
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected writer for a topic's VAR elements. It must be resolved before a view with a
        /// non-empty VariableList is written.
        /// </summary>
        [AppResource("SytavikMQTTPUBTopicVariableXmlWriterA")]
        public ISytavikMQTTPUBTopicVariableXmlWriterA VariableXmlWriter;
        /// <summary>
        /// Returns the created elements in array order, or null when the array is empty. A null
        /// array throws on the foreach.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray topicJArray)
        {
            log.Debug("将博远MQTT发布主题视图列表转化为博远MQTT发布主题节点列表...");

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
            log.Debug("将博远MQTT发布主题视图转化为博远MQTT发布主题节点");

            XmlNode node = doc.CreateElement("TOPIC");

            // Prefix maps back to the name attribute, mirroring the reader's name-to-Prefix step.
            string prefix = topicJToken.Value<string>("Prefix");
            XmlAttribute prefixAtt = doc.CreateAttribute("name");
            prefixAtt.Value = prefix;
            node.Attributes.Append(prefixAtt);

            string count = topicJToken.Value<string>("Count");
            XmlAttribute countAtt = doc.CreateAttribute("count");
            countAtt.Value = count;
            node.Attributes.Append(countAtt);

            // The reader stores OrderNumber as an integer, and Value<string> renders it as text,
            // so 3 becomes "3".
            string slot = topicJToken.Value<string>("OrderNumber");
            XmlAttribute slotAtt = doc.CreateAttribute("slot");
            slotAtt.Value = slot;
            node.Attributes.Append(slotAtt);

            JArray variableList = topicJToken["VariableList"] as JArray;
            if (variableList != null && variableList.Count > 0)
            {
                // The new TOPIC element is passed as the parent. Each VAR element that comes back
                // is appended to it in the order returned.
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
