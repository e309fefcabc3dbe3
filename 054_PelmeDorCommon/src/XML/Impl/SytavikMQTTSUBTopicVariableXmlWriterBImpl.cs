/*
 * Builds VAR XML elements from subscribe variable JSON objects, reversing the subscribe variable
 * reader. The list overload maps each token through the single-node overload and returns null when
 * nothing was produced. The single-node overload creates an element through doc and appends name,
 * data_type, qos, opc, options and slot attributes in that order. The Retain key is not written,
 * and the elements are returned unattached for the caller to append.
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
    /// MQTT订阅主题变量XML片段生成服务实现类
    /// </summary>
    [AppServiceAttribute(Name = "SytavikMQTTSUBTopicVariableXmlWriterB", Type = typeof(ISytavikMQTTSUBTopicVariableXmlWriterB))]
    public class SytavikMQTTSUBTopicVariableXmlWriterBImpl : ISytavikMQTTSUBTopicVariableXmlWriterB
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
            // variableJArray must not be null.
            foreach (JToken variableJToken in variableJArray)
            {
                XmlNode node = ToNode(doc, parentNode, variableJToken);
                if (node != null)
                {
                    nodes.Add(node);
                }
            }
            log.Debug("转化完成");

            // Returns null instead of an empty list.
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
            XmlNode node = doc.CreateElement("VAR");
            // A missing string key gives null through Value<T>, which becomes this attribute's
            // value.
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
            // OPC becomes "1" or "0". A missing key counts as false.
            bool opc = variableJToken.Value<Boolean>("OPC");
            XmlAttribute opcAttr = doc.CreateAttribute("opc");
            opcAttr.Value = (opc ? 1 : 0).ToString();
            node.Attributes.Append(opcAttr);
            // A missing Options key reads as false and writes "0". The reader treats an absent
            // options attribute as true, so an object without Options comes back with Options
            // false after a write and a read.
            bool options = variableJToken.Value<Boolean>("Options");
            XmlAttribute optionsAttr = doc.CreateAttribute("options");
            optionsAttr.Value = options ? "1" : "0";
            node.Attributes.Append(optionsAttr);
            // OrderNumber is written as the slot attribute. A missing key writes "0".
            int orderNumber = variableJToken.Value<int>("OrderNumber");
            XmlAttribute orderNumberAttr = doc.CreateAttribute("slot");
            orderNumberAttr.Value = orderNumber.ToString();
            node.Attributes.Append(orderNumberAttr);
            log.Debug("转化完成");
            return node;
        }
    }
}
