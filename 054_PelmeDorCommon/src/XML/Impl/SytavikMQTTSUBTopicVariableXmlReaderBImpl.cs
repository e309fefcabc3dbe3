/*
 * Converts the VAR elements of an MQTT subscribe topic into JSON objects, which the subscribe
 * topic reader attaches as a topic's variable list. The list overload maps each node through the
 * single-node overload and returns null rather than an empty array. The single-node overload reads
 * name, data_type, qos, opc, options and slot. For each missing attribute it logs a warning and
 * keeps a default. Retain is fixed to true, and no Interval or History keys are produced, so these
 * objects have a different shape from the publish variable objects.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// MQTT订阅主题变量XML片段读取服务实现类
    /// </summary>
    [AppServiceAttribute(Name = "SytavikMQTTSUBTopicVariableXmlReaderB", Type = typeof(ISytavikMQTTSUBTopicVariableXmlReaderB))]
    public class SytavikMQTTSUBTopicVariableXmlReaderBImpl : ISytavikMQTTSUBTopicVariableXmlReaderB
    {
        /// <summary>
        /// Static logger used only for tracing and for warnings about missing attributes.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将MQTT订阅主题变量节点列表转化为MQTT订阅主题变量视图列表
        /// </summary>
        /// <param name="param">MQTT订阅主题变量节点列表</param>
        /// <returns>MQTT订阅主题变量视图列表</returns>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将云帆MQTT订阅主题变量节点列表转化为云帆MQTT订阅主题变量视图列表...");
            JArray variableJArray = new JArray();
            // param must not be null; enumerating a null list throws.
            foreach (XmlNode node in param)
            {
                JToken variableJToken = ToView(node);
                if (variableJToken != null)
                {
                    variableJArray.Add(variableJToken);
                }
            }
            log.Debug("转化完成");

            // Zero converted variables returns null, so callers must check for null before use.
            if (variableJArray.Count > 0)
            {
                return variableJArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将MQTT订阅主题变量节点转化为MQTT订阅主题变量视图
        /// </summary>
        /// <param name="param">MQTT订阅主题变量节点</param>
        /// <returns>MQTT订阅主题变量视图</returns>
        public JToken ToView(XmlNode param)
        {
                log.Debug("将云帆MQTT订阅主题变量节点转化为云帆MQTT订阅主题变量视图...");
                JToken variableJToken = new JObject();

                string name = null;
                // As with any XmlNode, Attributes is null for non-element nodes, so param must be
                // an element such as a selected VAR node.
                XmlAttribute nameAttr = param.Attributes["name"];
                if (nameAttr != null)
                {
                    name = nameAttr.Value;
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的name属性");
                }
                // When the attribute is missing, Name is stored as a JSON null.
                variableJToken["Name"] = name;


                string dataType = null;
                XmlAttribute cpAttr = param.Attributes["data_type"];
                if (cpAttr != null)
                {
                    dataType = cpAttr.Value;
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的data_type属性");
                }
                variableJToken["DataType"] = dataType;


                string qos = null;
                XmlAttribute qosAttr = param.Attributes["qos"];
                if (qosAttr != null)
                {
                    qos = qosAttr.Value;
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的qos属性");
                }
                // QoS stays raw attribute text and is not parsed or validated.
                variableJToken["QoS"] = qos;


                bool opc = false;
                XmlAttribute opcAttr = param.Attributes["opc"];
                if (opcAttr != null)
                {
                    string opcStr = opcAttr.Value;
                    if (opcStr != null && opcStr.Length > 0)
                    {
                        // Only exactly "1" gives true. Any other non-empty text, such as "true",
                        // gives false.
                        opc = opcStr == "1";
                    }
                    else
                    {
                        log.Warn("无法获取MQTT变量节点的opc属性的值字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的opc属性");
                }
                variableJToken["OPC"] = opc;


                // Retain is always true for subscribe variables. No attribute is read for it.
                bool retain = true;
                variableJToken["Retain"] = retain;

                // options defaults to true when the attribute is absent. A present attribute gives
                // true only for "1", so both "0" and an empty value give false.
                bool options = true;
                XmlAttribute optionAttr = param.Attributes["options"];
                if (optionAttr != null)
                {
                    string optionStr = optionAttr.Value;
                    options = optionStr == "1";
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的options属性");
                }
                variableJToken["Options"] = options;

                int orderNumber = 0;
                XmlAttribute slotAttr = param.Attributes["slot"];
                if (slotAttr != null)
                {
                    string slotStr = slotAttr.Value;
                    if (slotStr != null && slotStr.Length > 0)
                    {
                        // Text such as "1a" makes int.Parse throw FormatException, which aborts
                        // the conversion of the whole list. Missing or empty keeps 0.
                        orderNumber = int.Parse(slotStr);
                    }
                    else
                    {
                        log.Warn("无法获取MQTT变量节点的slot属性的值字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的slot属性");
                }
                variableJToken["OrderNumber"] = orderNumber;

                log.Debug("转化完成");
                return variableJToken;

        }
    }
}
