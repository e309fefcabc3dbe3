/*
 * Turns the VAR elements of an MQTT publish topic into JSON objects, one per element, which the
 * publish topic reader attaches as a topic's variable list. The list overload walks the nodes,
 * passes each to the single-node overload, and returns null rather than an empty array. The
 * single-node overload reads each attribute on its own. When an attribute is missing it logs a
 * warning and keeps a default, then stores the value under a fixed JSON key. The class holds no
 * state apart from its static logger, so calls can be made in any order.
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
    /// MQTT发布主题变量XML片段读取服务实现类
    /// </summary>
    [AppServiceAttribute(Name = "SytavikMQTTPUBTopicVariableXmlReaderB", Type = typeof(ISytavikMQTTPUBTopicVariableXmlReaderB))]
    public class SytavikMQTTPUBTopicVariableXmlReaderBImpl : ISytavikMQTTPUBTopicVariableXmlReaderB
    {
        /// <summary>
        /// Static logger shared by all instances. It only traces the conversion and warns about
        /// missing attributes.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将MQTT发布主题变量节点列表转化为MQTT发布主题变量视图列表
        /// </summary>
        /// <param name="param">MQTT发布主题变量节点列表</param>
        /// <returns>MQTT发布主题变量视图列表</returns>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将云帆MQTT发布主题变量节点列表转化为云帆MQTT发布主题变量视图列表...");
            JArray variableJArray = new JArray();
            // param must not be null, because enumerating a null list throws before any node is
            // read.
            foreach (XmlNode node in param)
            {
                JToken variableJToken = ToView(node);
                // The single-node overload returns a freshly created JObject whenever it does not
                // throw, so this check does not drop nodes in practice.
                if (variableJToken != null)
                {
                    variableJArray.Add(variableJToken);
                }
            }
            log.Debug("转化完成");

            // An empty input, or one that produces no objects, returns null instead of an empty
            // JArray. For example, zero nodes gives Count 0 and then null, so callers must check
            // for null.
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
        /// 将MQTT发布主题变量节点转化为MQTT发布主题变量视图
        /// </summary>
        /// <param name="param">MQTT发布主题变量节点</param>
        /// <returns>MQTT发布主题变量视图</returns>
        public JToken ToView(XmlNode param)
        {
                log.Debug("将云帆MQTT发布主题变量节点转化为云帆MQTT发布主题变量视图...");
                // The keys set below (Name, DataType, QoS, OPC, Retain, Options, Interval,
                // History, OrderNumber) are the keys the publish variable writer reads back.
                JToken variableJToken = new JObject();

                string name = null;
                // param.Attributes is non-null only for element nodes. A text or comment node
                // would make this indexer throw, so callers should pass element nodes such as
                // those from SelectNodes("VAR").
                XmlAttribute nameAttr = param.Attributes["name"];
                if (nameAttr != null)
                {
                    name = nameAttr.Value;
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的name属性");
                }
                // When the attribute is missing, Name is stored as a JSON null, not left out of
                // the object.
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
                // QoS is kept as the raw attribute text. It is neither parsed nor range-checked.
                variableJToken["QoS"] = qos;


                // opc defaults to false. Only the exact text "1" gives true, so "true", "01" or "
                // 1" all read as false. An empty value keeps false and logs a warning.
                bool opc = false;
                XmlAttribute opcAttr = param.Attributes["opc"];
                if (opcAttr != null)
                {
                    string opcStr = opcAttr.Value;
                    if (opcStr != null && opcStr.Length > 0)
                    {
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


                // Unlike opc, retain defaults to true when the attribute is absent. There is no
                // empty-string check: a present but empty retain attribute gives false, because ""
                // is not "1".
                bool retain = true;
                XmlAttribute retainAttr = param.Attributes["retain"];
                if (retainAttr != null)
                {
                    string retainStr = retainAttr.Value;
                    retain = retainStr == "1";
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的retain属性");
                }
                variableJToken["Retain"] = retain;

                // Options is always true for publish variables. No attribute is read for it.
                bool options = true;
                variableJToken["Options"] = options;

                // interval stays 0 when the attribute is missing or empty. A value such as "abc"
                // makes int.Parse throw FormatException, and that aborts the conversion of the
                // whole node list.
                int interval = 0;
                XmlAttribute intervalAttr = param.Attributes["interval"];
                if (intervalAttr != null)
                {
                    string intervalStr = intervalAttr.Value;
                    if (intervalStr != null && intervalStr.Length > 0)
                    {
                        interval = int.Parse(intervalStr);
                    }
                    else
                    {
                        log.Warn("无法获取MQTT变量节点的interval属性的字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的interval属性");
                }
                variableJToken["Interval"] = interval;

                // history follows the same rule as opc: false by default, true only for exactly
                // "1".
                bool history = false;
                XmlAttribute historyAttr = param.Attributes["history"];
                if (historyAttr != null)
                {
                    string historyStr = historyAttr.Value;
                    if (historyStr != null && historyStr.Length > 0)
                    {
                        history = historyStr == "1";
                    }
                    else
                    {
                        log.Warn("无法获取MQTT变量节点的history属性的字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取MQTT变量节点的history属性");
                }
                variableJToken["History"] = history;


                // The slot attribute becomes OrderNumber. Missing or empty gives 0, and
                // non-numeric text throws in int.Parse.
                int orderNumber = 0;
                XmlAttribute slotAttr = param.Attributes["slot"];
                if (slotAttr != null)
                {
                    string slotStr = slotAttr.Value;
                    if (slotStr != null && slotStr.Length > 0)
                    {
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
