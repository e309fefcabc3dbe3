/*
 * This code builds a VAR element for each JSON variable object, reversing the reader's mapping:
 * each JSON property goes back to the XML attribute the reader takes it from. Booleans are written
 * as "1" or "0", matching the reader's rule that only "1" means true. Each of the nine attributes
 * is appended in a fixed order whether or not the JSON property exists. The elements are created
 * by doc but are not inserted into it here, so the caller must place them.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl {
    /// <summary>
    /// 创恒MQTT发布主题变量XML写入器实现
    /// </summary>
    [AppService(Name = "SytavikMQTTPUBTopicVariableXmlWriterA", Type = typeof(ISytavikMQTTPUBTopicVariableXmlWriterA))]
    public class SytavikMQTTPUBTopicVariableXmlWriterAImpl : ISytavikMQTTPUBTopicVariableXmlWriterA {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The result is null, not an empty list, when variableJArray has no items. The list keeps
        /// the order of the JSON array.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray) {
            log.Debug("将创恒MQTT变量视图列表转化为创恒MQTT变量节点列表...");
            List<XmlNode> variableXmlNodeList = new List<XmlNode>();
            foreach (JToken variableJToken in variableJArray) {
                XmlNode variableXmlNode = ToNode(doc, parentNode, variableJToken);
                if (variableXmlNode != null) {
                    variableXmlNodeList.Add(variableXmlNode);
                }
            }
            log.Debug("转化完成");
            if (variableXmlNodeList.Count > 0) {
                return variableXmlNodeList;
            } else {
                return null;
            }
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken) {
            log.Debug("将创恒MQTT变量视图转化为创恒MQTT变量节点...");
            XmlNode variableXmlNode = doc.CreateElement("VAR");
            // Property names are looked up with exact case, so a JSON key such as "name" instead
            // of "Name" is not picked up.
            string name = variableJToken.Value<string>("Name");
            XmlAttribute nameXmlAttribute = doc.CreateAttribute("name");
            nameXmlAttribute.Value = name;
            variableXmlNode.Attributes.Append(nameXmlAttribute);
            string dataType = variableJToken.Value<string>("DataType");
            XmlAttribute dataTypeXmlAttribute = doc.CreateAttribute("mode");
            dataTypeXmlAttribute.Value = dataType;
            variableXmlNode.Attributes.Append(dataTypeXmlAttribute);
            string ioType = variableJToken.Value<string>("IOType");
            XmlAttribute ioTypeXmlAttribute = doc.CreateAttribute("type");
            ioTypeXmlAttribute.Value = ioType;
            variableXmlNode.Attributes.Append(ioTypeXmlAttribute);
            string qos = variableJToken.Value<string>("QoS");
            XmlAttribute qosXmlAttribute = doc.CreateAttribute("qos");
            qosXmlAttribute.Value = qos;
            variableXmlNode.Attributes.Append(qosXmlAttribute);
            bool opc = variableJToken.Value<bool>("OPC");
            XmlAttribute opcXmlAttribute = doc.CreateAttribute("opc");
            // (opc ? 1 : 0).ToString() yields the same "1" or "0" text as the other flags. For
            // example, OPC true is written as opc="1".
            opcXmlAttribute.Value = (opc ? 1 : 0).ToString();
            variableXmlNode.Attributes.Append(opcXmlAttribute);
            bool retain = variableJToken.Value<bool>("Retain");
            XmlAttribute retainXmlAttribute = doc.CreateAttribute("retain");
            retainXmlAttribute.Value = retain ? "1" : "0";
            variableXmlNode.Attributes.Append(retainXmlAttribute);
            bool options = variableJToken.Value<bool>("Options");
            XmlAttribute optionsXmlAttribute = doc.CreateAttribute("options");
            optionsXmlAttribute.Value = options ? "1" : "0";
            variableXmlNode.Attributes.Append(optionsXmlAttribute);
            // Interval is read as a string, so the JSON number 15 is written as "15". The reader
            // parses it back with int.Parse.
            string interval = variableJToken.Value<string>("Interval");
            XmlAttribute intervalXmlAttribute = doc.CreateAttribute("interval");
            intervalXmlAttribute.Value = interval;
            variableXmlNode.Attributes.Append(intervalXmlAttribute);
            bool history = variableJToken.Value<bool>("History");
            XmlAttribute historyXmlAttribute = doc.CreateAttribute("history");
            historyXmlAttribute.Value = history ? "1" : "0";
            variableXmlNode.Attributes.Append(historyXmlAttribute);
            // OrderNumber goes back to the slot attribute as its decimal text. For example, 3 is
            // written as slot="3", and the reader restores 3.
            int orderNumber = variableJToken.Value<int>("OrderNumber");
            XmlAttribute orderNumberXmlAttribute = doc.CreateAttribute("slot");
            orderNumberXmlAttribute.Value = orderNumber.ToString();
            variableXmlNode.Attributes.Append(orderNumberXmlAttribute);
            log.Debug("转化完成");
            return variableXmlNode;
        }
    }
}
