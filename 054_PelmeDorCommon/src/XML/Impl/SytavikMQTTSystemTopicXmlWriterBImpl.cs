/*
 * Turns JSON system topic views into detached "system_data" elements. The list overload runs the
 * single-item overload on each array entry and collects the results. Each element receives
 * topic_prefix from Prefix and number from Count. The topic's VariableList is converted by the
 * system variable writer, and the returned VAR nodes are appended as children. The caller must
 * attach the returned elements to the tree itself.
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
    [AppService(Name = "SytavikMQTTSystemTopicXmlWriterB", Type = typeof(ISytavikMQTTSystemTopicXmlWriterB))]
    public class SytavikMQTTSystemTopicXmlWriterBImpl : ISytavikMQTTSystemTopicXmlWriterB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Only called when a topic carries a non-empty VariableList array.
        /// </summary>
        [AppResource("SytavikMQTTSystemVariableXmlWriterB")]
        public ISytavikMQTTSystemVariableXmlWriterB VariableXmlWriter;
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray topicJArray)
        {
            log.Debug("将瑞景MQTT系统主题视图列表转化为瑞景MQTT系统主题节点列表...");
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
            // An empty input yields null instead of an empty list; the MQTT writer checks for this
            // before appending.
            if (nodeList.Count > 0)
            {
                return nodeList;
            }
            return null;
        }
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken topicJToken)
        {
            log.Debug("将瑞景MQTT系统主题视图转化为瑞景MQTT系统主题节点");
            var node = doc.CreateElement("system_data");
            var topic = topicJToken.Value<string>("Prefix");
            var topicAttr = doc.CreateAttribute("topic_prefix");
            topicAttr.Value = topic;
            node.Attributes.Append(topicAttr);
            // Count is taken as text and written unchanged, so Count 2 becomes number="2".
            var cntStr = topicJToken.Value<string>("Count");
            var cntAttr = doc.CreateAttribute("number");
            cntAttr.Value = cntStr;
            node.Attributes.Append(cntAttr);
            // A missing or non-array VariableList leaves the element without children rather than
            // failing.
            var variableJArray = topicJToken["VariableList"] as JArray;
            if (variableJArray != null && variableJArray.Count > 0)
            {
                // Passing the new element as parent does not attach anything, so each returned
                // node is appended below.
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
