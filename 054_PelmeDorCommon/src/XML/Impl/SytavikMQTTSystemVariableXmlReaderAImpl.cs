/*
 * Reads system-variable VAR elements into JSON views. Each attribute is mapped to a typed key:
 * name to Name, mode to DataType, qos to QoS, opc to OPC, retain to Retain, interval to Interval,
 * history to History and slot to OrderNumber. The list overload feeds nodes one at a time to the
 * single-node overload and gathers the results. Missing attributes are logged as warnings and
 * replaced with defaults, so every key is always present in the view.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTSystemVariableXmlReaderA", Type = typeof(ISytavikMQTTSystemVariableXmlReaderA))]
    public class SytavikMQTTSystemVariableXmlReaderAImpl : ISytavikMQTTSystemVariableXmlReaderA
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Returns the views in document order, or null when none were produced. A null list throws
        /// on the foreach.
        /// </summary>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将博远MQTT系统变量节点列表转化为博远MQTT系统变量视图列表...");

            JArray jVariableArray = new JArray();

            foreach(XmlNode node in param)
            {
                JToken jVariabletoken = ToView(node);
                if(jVariabletoken != null)
                {
                    jVariableArray.Add(jVariabletoken);
                }
            }

            log.Debug("转化完成");

            if(jVariableArray.Count > 0)
            {
                return jVariableArray;
            }

            return null;
        }

        public JToken ToView(XmlNode param)
        {
            log.Debug("将博远MQTT系统变量节点转化为博远MQTT系统变量视图...");

            JToken jVariableToken = new JObject();

            //名称
            string name = null;
            XmlAttribute nameAtt = param.Attributes["name"];
            if(nameAtt != null)
            {
                name = nameAtt.Value;
            }
            else
            {
                log.Warn("无法获取MQTT变量节点的name属性");
            }
            // An absent name attribute yields a JSON null under Name.
            jVariableToken["Name"] = name;

            //数据类型
            string dataType = null;
            // The mode attribute is stored under DataType as raw text, with no check against a set
            // of known types.
            XmlAttribute dataTypeAtt = param.Attributes["mode"];
            if (dataTypeAtt != null)
            {
                dataType = dataTypeAtt.Value;
            }
            else
            {
                log.Warn("无法获取MQTT变量节点的mode属性");
            }
            jVariableToken["DataType"] = dataType;

            //服务质量
            string qos = null;
            XmlAttribute qosAtt = param.Attributes["qos"];
            if (qosAtt != null)
            {
                qos = qosAtt.Value;
            }
            else
            {
                log.Warn("无法获取MQTT变量节点的qos属性");
            }
            // QoS is kept as the attribute's text and is not parsed into a number.
            jVariableToken["QoS"] = qos;

            //自动同步
            bool OPC = false;
            XmlAttribute OPCAtt = param.Attributes["opc"];
            if (OPCAtt != null)
            {
                string OPCStr = OPCAtt.Value;
                if (OPCStr != null && OPCStr.Length > 0)
                {
                    // Only the exact text "1" gives true. "true", "2" or " 1" all give false, and
                    // so does a missing or empty attribute.
                    OPC = OPCStr == "1";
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
            jVariableToken["OPC"] = OPC;

            //保留
            bool retain = true;
            XmlAttribute retainAtt = param.Attributes["retain"];
            if (retainAtt != null)
            {
                string retainStr = retainAtt.Value;
                // A retain attribute that is present but empty gives false, because "" is not "1".
                // There is no separate empty check here as there is for opc.
                retain = retainStr == "1";
            }
            else
            {
                log.Warn("无法获取MQTT系统变量节点的retain属性");
            }
            jVariableToken["Retain"] = retain;

            //自动时间
            int interval = 0;
            XmlAttribute intervalAtt = param.Attributes["interval"];
            if (intervalAtt != null)
            {
                string intervalStr = intervalAtt.Value;
                if (intervalStr != null && intervalStr.Length > 0)
                {
                    // Throws on non-numeric text such as "5s". A missing or empty interval gives
                    // 0.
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
            jVariableToken["Interval"] = interval;

            //写历史
            bool history = false;
            XmlAttribute historyAtt = param.Attributes["history"];
            if (historyAtt != null)
            {
                string historyStr = historyAtt.Value;
                if (historyStr != null && historyStr.Length > 0)
                {
                    // Parsed the same way as opc: only "1" is true. A missing or empty value
                    // leaves it false.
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
            jVariableToken["History"] = history;

            //序号
            int slot = 0;
            XmlAttribute slotAtt = param.Attributes["slot"];
            if (slotAtt != null)
            {
                string slotStr = slotAtt.Value;
                if(slotStr != null && slotStr.Length > 0)
                {
                    // Non-numeric slot text throws. A missing or empty slot gives 0.
                    slot = int.Parse(slotStr);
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
            jVariableToken["OrderNumber"] = slot;

            log.Debug("转化完成");

            return jVariableToken;
        }
    }
}
