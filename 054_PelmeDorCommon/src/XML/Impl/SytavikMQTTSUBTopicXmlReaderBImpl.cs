/*
 * Converts SUB elements into JSON topic objects holding a Prefix, an OrderNumber and, when the
 * element has VAR children, a VariableList. The list overload maps each node through the
 * single-node overload and returns null instead of an empty array. The single-node overload reads
 * its own attributes, then passes its direct VAR children to the injected subscribe variable
 * reader. That reader must be set before a topic with variables is converted.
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
    /// MQTT订阅主题XML片段读取服务实现类
    /// </summary>
    [AppServiceAttribute(Name = "SytavikMQTTSUBTopicXmlReaderB", Type = typeof(ISytavikMQTTSUBTopicXmlReaderB))]
    public class SytavikMQTTSUBTopicXmlReaderBImpl : ISytavikMQTTSUBTopicXmlReaderB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// MQTT订阅主题变量XML片段读取服务
        /// </summary>
        [AppResourceAttribute("SytavikMQTTSUBTopicVariableXmlReaderB")]
        public ISytavikMQTTSUBTopicVariableXmlReaderB VariableXmlReader;

        /// <summary>
        /// 将MQTT订阅主题节点列表转化为MQTT订阅主题视图列表
        /// </summary>
        /// <param name="param">MQTT订阅主题节点列表</param>
        /// <returns>MQTT订阅主题视图列表</returns>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将云帆MQTT订阅主题节点列表转化为云帆MQTT订阅主题视图列表...");
            JArray topicJArray = new JArray();
            // param must not be null.
            foreach (XmlNode node in param)
            {
                JToken topicJToken = ToView(node);
                if (topicJToken != null)
                {
                    topicJArray.Add(topicJToken);
                }
            }
            log.Debug("转化完成");

            // An input with no topics gives null, so callers must check for null.
            if (topicJArray.Count > 0)
            {
                return topicJArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将MQTT订阅主题节点转化为MQTT订阅主题视图
        /// </summary>
        /// <param name="param">MQTT订阅主题节点</param>
        /// <returns>MQTT订阅主题视图</returns>
        public JToken ToView(XmlNode param)
        {
                log.Debug("将云帆MQTT订阅主题节点转化为云帆MQTT订阅主题视图...");
                JToken topicJToken = new JObject();


                // topic_prefix is stored as Prefix. When the attribute is absent it is stored as a
                // JSON null.
                string topicPrefix = null;
                XmlAttribute topicPrefixAttr = param.Attributes["topic_prefix"];
                if (topicPrefixAttr != null)
                {
                    topicPrefix = topicPrefixAttr.Value;
                }
                else
                {
                    log.Warn("无法获取云帆MQTT订阅主题节点的name属性");
                }
                topicJToken["Prefix"] = topicPrefix;

                // slot becomes OrderNumber. It is 0 when missing or empty, and non-numeric text
                // throws in int.Parse.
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
                        log.Warn("无法获取云帆MQTT订阅主题节点的slot属性的值字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取云帆MQTT订阅主题节点的slot属性");
                }
                topicJToken["OrderNumber"] = orderNumber;


                // Selects only direct child elements named VAR. No matches gives an empty list
                // rather than null, and the Count check then skips the variable reader.
                XmlNodeList variableXmlNodes = param.SelectNodes("VAR");
                if (variableXmlNodes != null && variableXmlNodes.Count > 0)
                {
                    JArray variableJArray = VariableXmlReader.ToView(variableXmlNodes);
                    // VariableList is left out, not set to empty, when no variables were
                    // converted, so consumers must treat the missing key as an empty list.
                    if (variableJArray != null && variableJArray.Count > 0)
                    {
                        topicJToken["VariableList"] = variableJArray;
                    }
                }

                log.Debug("转化完成");
                return topicJToken;

        }
    }
}
