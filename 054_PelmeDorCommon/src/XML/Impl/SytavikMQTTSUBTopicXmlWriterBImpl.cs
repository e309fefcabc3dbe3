/*
 * Converts JSON topic views into detached XML "SUB" elements. The list overload runs the
 * single-item overload on each array entry and collects the results. The single-item overload
 * copies Prefix and Count into the topic_prefix and number attributes. It then passes the topic's
 * VariableList to the variable writer and appends the returned nodes as children. Nothing is
 * attached to parentNode, so the caller must append the returned elements.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTSUBTopicXmlWriterB", Type = typeof(ISytavikMQTTSUBTopicXmlWriterB))]
    public class SytavikMQTTSUBTopicXmlWriterBImpl : ISytavikMQTTSUBTopicXmlWriterB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Resolved by the named resource; it is only dereferenced when a topic has a non-empty
        /// VariableList.
        /// </summary>
        [AppResource("SytavikMQTTSUBTopicVariableXmlWriterB")]
        public ISytavikMQTTSUBTopicVariableXmlWriterB VariableXmlWriter;
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray topicJArray)
        {
            log.Debug("将瑞景MQTT订阅主题视图列表转化为瑞景MQTT订阅主题节点列表...");
            var nodeList = new List<XmlNode>();
            foreach (var item in topicJArray)
            {
                var node = ToNode(doc, parentNode, item);
                if (node != null)
                {
                    nodeList.Add(node);
                }
            }
            log.Debug("转化完成");
            // An empty input array yields null rather than an empty list, so callers must
            // null-check, as the MQTT writer does.
            if (nodeList.Count > 0)
            {
                return nodeList;
            }
            return null;
        }
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken topicJToken)
        {
            log.Debug("将瑞景MQTT订阅主题视图转化为瑞景MQTT订阅主题节点");
            var node = doc.CreateElement("SUB");
            var topic = topicJToken.Value<string>("Prefix");
            var topicAttr = doc.CreateAttribute("topic_prefix");
            topicAttr.Value = topic;
            node.Attributes.Append(topicAttr);
            // Count is read as a string and copied verbatim, so a view with Count 5 produces
            // number="5".
            var cntStr = topicJToken.Value<string>("Count");
            var cntAttr = doc.CreateAttribute("number");
            cntAttr.Value = cntStr;
            node.Attributes.Append(cntAttr);
            // The "as" cast means a missing key or a non-array VariableList produces a SUB element
            // with no children.
            var variableJArray = topicJToken["VariableList"] as JArray;
            if (variableJArray != null && variableJArray.Count > 0)
            {
                // The new SUB element is passed as the parent, but the variable nodes still have
                // to be appended here.
                var nodeList = VariableXmlWriter.ToNode(doc, node, variableJArray);
                if (nodeList != null && nodeList.Count > 0)
                {
                    foreach (var childNode in nodeList)
                    {
                        node.AppendChild(childNode);
                    }   
                }
            }
            log.Debug("转化完成");
            return node;
        }
    }
}
