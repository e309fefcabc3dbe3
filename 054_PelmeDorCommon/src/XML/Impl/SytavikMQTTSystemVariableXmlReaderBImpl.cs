/*
 * Converts VAR elements into JSON variable views with the keys Name, DataType, QoS, OPC, Retain,
 * Interval, History and OrderNumber. Each attribute is read independently and has its own default
 * when missing. The flags are true only for the exact string "1", and the numeric attributes are
 * parsed with int.Parse. The list overload maps every node and returns null when nothing was
 * produced.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTSystemVariableXmlReaderB", Type = typeof(ISytavikMQTTSystemVariableXmlReaderB))]
    public class SytavikMQTTSystemVariableXmlReaderBImpl : ISytavikMQTTSystemVariableXmlReaderB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The list must not be null; every node in it is converted, whatever its name.
        /// </summary>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将瑞景MQTT系统变量节点列表转化为瑞景MQTT系统变量视图列表...");
            var variableJArray = new JArray();
            foreach (XmlNode itemNode in param)
            {
                var item = ToView(itemNode);
                if (item != null)
                {
                    variableJArray.Add(item);
                }
            }
            log.Debug("转化完成");
            // Returns null instead of an empty array so the topic reader can omit VariableList.
            if (variableJArray.Count > 0)
            {
                return variableJArray;
            }
            return null;
        }
        /// <summary>
        /// The node must be an element, because XmlNode.Attributes is null for other node types and
        /// the first lookup would throw.
        /// </summary>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将瑞景MQTT系统变量节点转化为瑞景MQTT系统变量视图...");
            var variableJToken = new JObject();
            #region 变量参数
            // Name, DataType and QoS are kept as raw strings; a missing attribute becomes a JSON
            // null and logs a warning.
            string name = null;
            var nameAttr = param.Attributes["name"];
            if (nameAttr != null)
            {
                name = nameAttr.Value;
            }
            else
            {
                log.Warn("无法获取MQTT变量节点的name属性");
            }
            variableJToken["Name"] = name;
            string dataType = null;
            var dataTypeAttr = param.Attributes["data_type"];
            if (dataTypeAttr != null)
            {
                dataType = dataTypeAttr.Value;
            }
            else
            {
                log.Warn("无法获取MQTT变量节点的data_type属性");
            }
            variableJToken["DataType"] = dataType;
            // QoS is not parsed, so qos="1" is stored as the string "1".
            string qos = null;
            var qosAttr = param.Attributes["qos"];
            if (qosAttr != null)
            {
                qos = qosAttr.Value;
            }
            else
            {
                log.Warn("无法获取MQTT变量节点的qos属性");
            }
            variableJToken["QoS"] = qos;
            // OPC defaults to false, and only the exact text "1" sets it: opc="true" or opc="yes"
            // both give false.
            var opc = false;
            var opcAttr = param.Attributes["opc"];
            if (opcAttr != null)
            {
                var opcStr = opcAttr.Value;
                if (opcStr != null && opcStr.Length > 0)
                {
                    opc = (opcStr == "1");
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
            // Retain is the only flag that defaults to true, and only when the attribute is
            // absent. retain="" gives false because "" is not "1", and no warning is logged in
            // either case.
            var retain = true;//默认：保留为是
            var retainAttr = param.Attributes["retain"];
            if (retainAttr != null)
            {
                var retainStr = retainAttr.Value;
                retain = (retainStr == "1");
            }
            variableJToken["Retain"] = retain;
            // Interval stays 0 when the attribute is missing or empty.
            var interval = 0;
            var intervalAttr = param.Attributes["interval"];
            if (intervalAttr != null)
            {
                var intervalStr = intervalAttr.Value;
                if (intervalStr != null && intervalStr.Length > 0)
                {
                    // int.Parse accepts signed values such as "-5" but throws FormatException on
                    // text like "10s".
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
            // History follows the same rule as OPC: default false, true only for "1".
            var history = false;
            var historyAttr = param.Attributes["history"];
            if (historyAttr != null)
            {
                var historyStr = historyAttr.Value;
                if (historyStr != null && historyStr.Length > 0)
                {
                    history = (historyStr == "1");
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
            // OrderNumber defaults to 0; slot="4" gives 4, and non-numeric text throws.
            var slot = 0;//顺序号
            var slotAttr = param.Attributes["slot"];
            if (slotAttr != null)
            {
                var slotStr = slotAttr.Value;
                if (slotStr != null && slotStr.Length > 0)
                {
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
            variableJToken["OrderNumber"] = slot;
            #endregion 变量参数
            log.Debug("转化完成");
            return variableJToken;
        }
    }
}
