/*
 * Builds a PUB XML element from a JSON topic object and nests VAR elements produced by the
 * injected variable writer. The list overload maps each topic through the single-node overload and
 * returns null when nothing was produced. The single-node overload writes Prefix as topic_prefix
 * and Count as number. It then appends the variable elements as children in array order and
 * returns the topic element without attaching it to a parent.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// MQTT发布主题XML片段生成服务实现类
    /// </summary>
    [AppServiceAttribute(Name = "SytavikMQTTPUBTopicXmlWriterB", Type = typeof(ISytavikMQTTPUBTopicXmlWriterB))]
    public class SytavikMQTTPUBTopicXmlWriterBImpl : ISytavikMQTTPUBTopicXmlWriterB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// MQTT发布主题变量XML片段生成服务
        /// </summary>
        [AppResourceAttribute("SytavikMQTTPUBTopicVariableXmlWriterB")]
        public ISytavikMQTTPUBTopicVariableXmlWriterB VariableXmlWriter;

        /// <summary>
        /// 将MQTT发布主题视图列表转化为MQTT发布主题节点列表
        /// </summary>
        /// <param name="doc">文档对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="topicJArray">MQTT发布主题视图列表</param>
        /// <returns>MQTT发布主题节点列表</returns>
        public List<XmlNode> ToNode( XmlDocument doc, XmlNode parentNode, JArray topicJArray )
        {
            log.Debug("将云帆MQTT发布主题视图列表转化为云帆MQTT发布主题节点列表...");
            List<XmlNode> nodes = new List<XmlNode>();
            // topicJArray must not be null.
            foreach (JToken topicJToken in topicJArray)
            {
                XmlNode node = ToNode(doc, parentNode, topicJToken);
                if (node != null)
                {
                    nodes.Add(node);
                }
            }
            log.Debug("转化完成");

            // Returns null for an empty result, so callers must check for null.
            if (nodes.Count > 0)
            {
                return nodes;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将MQTT发布主题视图转化为MQTT发布主题节点
        /// </summary>
        /// <param name="doc">文档对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="topicJToken">MQTT发布主题视图</param>
        /// <returns>MQTT发布主题节点</returns>
        public XmlNode ToNode( XmlDocument doc, XmlNode parentNode, JToken topicJToken )
        {
            log.Debug("将云帆MQTT发布主题视图转化为云帆MQTT发布主题节点");
            XmlNode node = doc.CreateElement("PUB");

            // A missing Prefix key gives null for the topic_prefix value.
            string topicPrefix = topicJToken.Value<String>("Prefix");
            XmlAttribute topicPrefixAttr = doc.CreateAttribute("topic_prefix");
            topicPrefixAttr.Value = topicPrefix;
            node.Attributes.Append(topicPrefixAttr);
            // Count is read as a string, so a numeric 3 becomes "3". A missing key gives null.
            string orderNumber = topicJToken.Value<String>("Count");
            XmlAttribute orderNumberAttr = doc.CreateAttribute("number");
            orderNumberAttr.Value = orderNumber;
            node.Attributes.Append(orderNumberAttr);

            // The "as" cast yields null when VariableList is missing or is not an array, and then
            // the topic gets no VAR children.
            JArray variableJArray = topicJToken["VariableList"] as JArray;
            if (variableJArray != null && variableJArray.Count > 0)
            {
                // The variable writer only creates the elements. The loop below attaches them
                // under this PUB node, in the same order as the array.
                List<XmlNode> variableNodes = VariableXmlWriter.ToNode(doc, node, variableJArray);
                if (variableNodes != null && variableNodes.Count > 0)
                {
                    foreach (XmlNode variableNode in variableNodes)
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
