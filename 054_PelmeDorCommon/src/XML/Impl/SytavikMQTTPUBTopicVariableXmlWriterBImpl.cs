/*
 * Builds VAR XML elements from publish variable JSON objects, reversing the publish variable
 * reader, so the publish topic writer can nest them under a PUB element. The list overload maps
 * each token through the single-node overload and returns null when nothing was produced. The
 * single-node overload creates an element through doc and appends one attribute per JSON key in a
 * fixed order. The elements are created but not attached to any parent, so the caller must append
 * them.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// MQTT发布主题变量XML片段生成服务实现类
    /// </summary>
    [AppServiceAttribute(Name = "SytavikMQTTPUBTopicVariableXmlWriterB", Type = typeof(ISytavikMQTTPUBTopicVariableXmlWriterB))]
    public class SytavikMQTTPUBTopicVariableXmlWriterBImpl : ISytavikMQTTPUBTopicVariableXmlWriterB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将MQTT变量视图列表转化为MQTT变量节点列表
        /// </summary>
        /// <param name="doc">文档对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="variableJArray">MQTT变量视图列表</param>
        /// <returns>MQTT变量节点列表</returns>
        public List<XmlNode> ToNode( XmlDocument doc, XmlNode parentNode, JArray variableJArray )
        {
            log.Debug("将云帆MQTT变量视图列表转化为云帆MQTT变量节点列表...");
            List<XmlNode> nodes = new List<XmlNode>();
            // variableJArray must not be null; foreach over null throws.
            foreach (JToken variableJToken in variableJArray)
            {
                XmlNode node = ToNode(doc, parentNode, variableJToken);
                if (node != null)
                {
                    nodes.Add(node);
                }
            }
            log.Debug("转化完成");

            // Returns null instead of an empty list, so callers must check for null before
            // iterating.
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
        /// 将MQTT变量视图转化为MQTT变量节点
        /// </summary>
        /// <param name="doc">文档对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="variableJToken">MQTT变量视图</param>
        /// <returns>MQTT变量节点</returns>
        public XmlNode ToNode( XmlDocument doc, XmlNode parentNode, JToken variableJToken )
        {
            log.Debug("将云帆MQTT变量视图转化为云帆MQTT变量节点...");
            // The element is created through doc so it belongs to that document and can later be
            // appended into its tree.
            XmlNode node = doc.CreateElement("VAR");
            // Value<T> on a missing key gives default(T), so a missing Name yields a null string
            // here.
            string name = variableJToken.Value<String>("Name");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = name;
            node.Attributes.Append(nameAttr);
            string dataType = variableJToken.Value<String>("DataType");
            XmlAttribute dataTypeAttr = doc.CreateAttribute("data_type");
            dataTypeAttr.Value = dataType;
            node.Attributes.Append(dataTypeAttr);
            string qos = variableJToken.Value<String>("QoS");
            XmlAttribute qosAttr = doc.CreateAttribute("qos");
            qosAttr.Value = qos;
            node.Attributes.Append(qosAttr);
            // OPC is written as "1" or "0", the form the reader checks for. A missing key reads as
            // false and writes "0".
            bool opc = variableJToken.Value<Boolean>("OPC");
            XmlAttribute opcAttr = doc.CreateAttribute("opc");
            opcAttr.Value = (opc ? 1 : 0).ToString();
            node.Attributes.Append(opcAttr);
            // A missing Retain key reads as false and writes "0". The reader, by contrast, treats
            // an absent retain attribute as true.
            bool retain = variableJToken.Value<Boolean>("Retain");
            XmlAttribute retainAttr = doc.CreateAttribute("retain");
            retainAttr.Value = retain ? "1" : "0";
            node.Attributes.Append(retainAttr);
            // Interval is read as a string, so the integer 5 stored by the reader becomes the
            // attribute text "5". A missing key gives null.
            string interval = variableJToken.Value<String>("Interval");
            XmlAttribute intervalAttr = doc.CreateAttribute("interval");
            intervalAttr.Value = interval;
            node.Attributes.Append(intervalAttr);
            bool history = variableJToken.Value<Boolean>("History");
            XmlAttribute historyAttr = doc.CreateAttribute("history");
            historyAttr.Value = history ? "1" : "0";
            node.Attributes.Append(historyAttr);
            // OrderNumber is written back under the slot attribute, which the reader maps to
            // OrderNumber. A missing key writes "0".
            int orderNumber = variableJToken.Value<int>("OrderNumber");
            XmlAttribute orderNumberAttr = doc.CreateAttribute("slot");
            orderNumberAttr.Value = orderNumber.ToString();
            node.Attributes.Append(orderNumberAttr);
            log.Debug("转化完成");
            return node;
        }
    }
}
