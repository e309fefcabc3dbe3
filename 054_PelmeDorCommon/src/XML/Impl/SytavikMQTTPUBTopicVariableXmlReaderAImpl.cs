/*
 * This code turns publish-topic variable XML elements into JSON objects, one per element, mapping
 * each XML attribute to a JSON property: mode becomes DataType, type becomes IOType and slot
 * becomes OrderNumber. A missing attribute only logs a warning and leaves a default, so an element
 * with some attributes absent still yields an object with every property set. The list overload
 * gathers the per-element objects and returns null, not an empty array, when none are produced.
 */
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl {
    /// <summary>
    /// 创恒MQTT发布主题变量XML读取器实现
    /// </summary>
    [AppService(Name = "SytavikMQTTPUBTopicVariableXmlReaderA", Type = typeof(ISytavikMQTTPUBTopicVariableXmlReaderA))]
    public class SytavikMQTTPUBTopicVariableXmlReaderAImpl : ISytavikMQTTPUBTopicVariableXmlReaderA {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Callers must handle a null result: an empty node list gives null rather than an empty
        /// JArray.
        /// </summary>
        public JArray ToView(XmlNodeList param) {
            log.Debug("将创恒MQTT发布主题变量节点列表转化为创恒MQTT发布主题变量视图列表...");
            JArray variableJArray = new JArray();
            foreach (XmlNode variableXmlNode in param) {
                JToken variableJToken = ToView(variableXmlNode);
                if (variableJToken != null) {
                    variableJArray.Add(variableJToken);
                }
            }
            log.Debug("转化完成");
            if (variableJArray.Count > 0) {
                return variableJArray;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Each attribute follows the same pattern: read it if present, otherwise warn and keep the
        /// default. The text fields name, mode, type and qos default to null and are copied as
        /// written, including an empty value.
        /// </summary>
        public JToken ToView(XmlNode param) {
            log.Debug("将创恒MQTT发布主题变量节点转化为创恒MQTT发布主题变量视图...");
            JToken variableJToken = new JObject();
            string name = null;
            XmlAttribute nameXmlAttribute = param.Attributes["name"];
            if (nameXmlAttribute != null) {
                name = nameXmlAttribute.Value;
            } else {
                log.Warn("无法获取MQTT变量节点的name属性");
            }
            variableJToken["Name"] = name;
            string dataType = null;
            XmlAttribute dataTypeXmlAttribute = param.Attributes["mode"];
            if (dataTypeXmlAttribute != null) {
                dataType = dataTypeXmlAttribute.Value;
            } else {
                log.Warn("无法获取MQTT变量节点的mode属性");
            }
            variableJToken["DataType"] = dataType;
            string ioType = null;
            XmlAttribute ioTypeXmlAttribute = param.Attributes["type"];
            if (ioTypeXmlAttribute != null) {
                ioType = ioTypeXmlAttribute.Value;
            } else {
                log.Warn("无法获取MQTT变量节点的type属性");
            }
            variableJToken["IOType"] = ioType;
            string qos = null;
            XmlAttribute qosXmlAttribute = param.Attributes["qos"];
            if (qosXmlAttribute != null) {
                qos = qosXmlAttribute.Value;
            } else {
                log.Warn("无法获取MQTT变量节点的qos属性");
            }
            variableJToken["QoS"] = qos;
            // opc becomes true only for the exact text "1". A missing or empty attribute gives
            // false, and any other text, such as "true", also gives false.
            bool opc = false;
            XmlAttribute opcXmlAttribute = param.Attributes["opc"];
            if (opcXmlAttribute != null) {
                string opcString = opcXmlAttribute.Value;
                if (opcString != null && opcString.Length > 0) {
                    opc = opcString == "1";
                } else {
                    log.Warn("无法获取MQTT变量节点的opc属性的值字符串");
                }
            } else {
                log.Warn("无法获取MQTT变量节点的opc属性");
            }
            variableJToken["OPC"] = opc;
            // retain defaults to true only when the attribute is missing. There is no empty-string
            // check here, so retain="" or retain="0" both give false.
            bool retain = true;
            XmlAttribute retainXmlAttribute = param.Attributes["retain"];
            if (retainXmlAttribute != null) {
                string retainString = retainXmlAttribute.Value;
                retain = retainString == "1";
            } else {
                log.Warn("无法获取MQTT变量节点的retain属性");
            }
            variableJToken["Retain"] = retain;
            // options follows the same rule as retain: absent means true, and present means true
            // only when the value is "1".
            bool options = true;
            XmlAttribute optionsXmlAttribute = param.Attributes["options"];
            if (optionsXmlAttribute != null) {
                string optionsString = optionsXmlAttribute.Value;
                options = optionsString == "1";
            } else {
                log.Warn("无法获取MQTT变量节点的options属性");
            }
            variableJToken["Options"] = options;
            // interval is parsed with int.Parse, so a non-numeric value such as "5s" throws out of
            // ToView. A missing or empty attribute leaves 0.
            int interval = 0;
            XmlAttribute intervalXmlAttribute = param.Attributes["interval"];
            if (intervalXmlAttribute != null) {
                string intervalString = intervalXmlAttribute.Value;
                if (intervalString != null && intervalString.Length > 0) {
                    interval = int.Parse(intervalString);
                } else {
                    log.Warn("无法获取MQTT变量节点的interval属性的字符串");
                }
            } else {
                log.Warn("无法获取MQTT变量节点的interval属性");
            }
            variableJToken["Interval"] = interval;
            // history defaults to false and, like opc, becomes true only for the text "1".
            bool history = false;
            XmlAttribute historyXmlAttribute = param.Attributes["history"];
            if (historyXmlAttribute != null) {
                string historyString = historyXmlAttribute.Value;
                if (historyString != null && historyString.Length > 0) {
                    history = historyString == "1";
                } else {
                    log.Warn("无法获取MQTT变量节点的history属性的字符串");
                }
            } else {
                log.Warn("无法获取MQTT变量节点的history属性");
            }
            variableJToken["History"] = history;
            int orderNumber = 0;
            // The slot attribute becomes OrderNumber. It is parsed the same way as interval and
            // defaults to 0.
            XmlAttribute orderNumberXmlAttribute = param.Attributes["slot"];
            if (orderNumberXmlAttribute != null) {
                string orderNumberString = orderNumberXmlAttribute.Value;
                if (orderNumberString != null && orderNumberString.Length > 0) {
                    orderNumber = int.Parse(orderNumberString);
                } else {
                    log.Warn("无法获取MQTT变量节点的slot属性的值字符串");
                }
            } else {
                log.Warn("无法获取MQTT变量节点的slot属性");
            }
            variableJToken["OrderNumber"] = orderNumber;
            log.Debug("转化完成");
            return variableJToken;
        }
    }
}
