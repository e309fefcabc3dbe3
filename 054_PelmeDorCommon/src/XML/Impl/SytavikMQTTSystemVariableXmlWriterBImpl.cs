/*
 * Builds detached VAR elements from JSON variable views, writing eight attributes in a fixed
 * order. String fields are copied as text, and booleans are written as "1" or "0", which matches
 * what the reader treats as true. The list overload converts each array entry and returns null
 * when the result is empty. The caller appends the returned nodes.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTSystemVariableXmlWriterB", Type = typeof(ISytavikMQTTSystemVariableXmlWriterB))]
    public class SytavikMQTTSystemVariableXmlWriterBImpl : ISytavikMQTTSystemVariableXmlWriterB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray)
        {
            log.Debug("将瑞景MQTT变量视图列表转化为瑞景MQTT变量节点列表...");
            var nodeList = new List<XmlNode>();
            foreach (var item in variableJArray)
            {
                var node = ToNode(doc, parentNode, item);
                if (node != null)
                {
                    nodeList.Add(node);
                }
            }
            log.Debug("转化完成");
            // An empty input gives null, which the topic writer checks before appending.
            if (nodeList.Count > 0)
            {
                return nodeList;
            }
            return null;
        }
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken)
        {
            log.Debug("将瑞景MQTT变量视图转化为瑞景MQTT变量节点...");
            var node = doc.CreateElement("VAR");
            // Value<string> returns null when the key is missing.
            var name = variableJToken.Value<string>("Name");
            var nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = name;
            node.Attributes.Append(nameAttr);
            var dataType = variableJToken.Value<string>("DataType");
            var dataTypeAttr = doc.CreateAttribute("data_type");
            dataTypeAttr.Value = dataType;
            node.Attributes.Append(dataTypeAttr);
            var qos = variableJToken.Value<string>("QoS");
            var qosAttr = doc.CreateAttribute("qos");
            qosAttr.Value = qos;
            node.Attributes.Append(qosAttr);
            // Value<bool> yields false for a missing key, so the attribute is written as "0".
            var opc = variableJToken.Value<bool>("OPC");
            var opcAttr = doc.CreateAttribute("opc");
            // This produces the same "1"/"0" text as the other flags, via the integer's string
            // form.
            opcAttr.Value = (opc ? 1 : 0).ToString();
            node.Attributes.Append(opcAttr);
            // A view without a Retain key writes retain="0".
            var retain = variableJToken.Value<bool>("Retain");
            var retainAttr = doc.CreateAttribute("retain");
            retainAttr.Value = retain ? "1" : "0";
            node.Attributes.Append(retainAttr);
            // Interval is read as a string, so an integer value of 500 is written as "500".
            var interval = variableJToken.Value<string>("Interval");
            var intervalAttr = doc.CreateAttribute("interval");
            intervalAttr.Value = interval;
            node.Attributes.Append(intervalAttr);
            var history = variableJToken.Value<bool>("History");
            var historyAttr = doc.CreateAttribute("history");
            historyAttr.Value = history ? "1" : "0";
            node.Attributes.Append(historyAttr);
            // OrderNumber is read as an int: 3 becomes slot="3", and a missing key gives slot="0".
            var slot = variableJToken.Value<int>("OrderNumber");
            var slotAttr = doc.CreateAttribute("slot");
            slotAttr.Value = slot.ToString();
            node.Attributes.Append(slotAttr);
            log.Debug("转化完成");
            return node;
        }
    }
}
