/*
 * Converts PUB elements into JSON topic objects holding a Prefix, an OrderNumber and, when the
 * element has VAR children, a VariableList. The list overload maps every node through the
 * single-node overload and returns null instead of an empty array. The single-node overload reads
 * the topic's own attributes first, then passes its direct VAR children to the injected variable
 * reader. That reader must therefore be set before a topic with variables is converted.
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
    /// MQTT发布主题XML片段读取服务实现类
    /// </summary>
    [AppServiceAttribute(Name = "SytavikMQTTPUBTopicXmlReaderB", Type = typeof(ISytavikMQTTPUBTopicXmlReaderB))]
    public class SytavikMQTTPUBTopicXmlReaderBImpl : ISytavikMQTTPUBTopicXmlReaderB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// MQTT发布主题变量XML片段读取服务
        /// </summary>
        [AppResourceAttribute("SytavikMQTTPUBTopicVariableXmlReaderB")]
        public ISytavikMQTTPUBTopicVariableXmlReaderB VariableXmlReader;

        /// <summary>
        /// 将MQTT发布主题节点列表转化为MQTT发布主题视图列表
        /// </summary>
        /// <param name="param">MQTT发布主题节点列表</param>
        /// <returns>MQTT发布主题视图列表</returns>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将云帆MQTT发布主题节点列表转化为云帆MQTT发布主题视图列表...");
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

            // No topics produces null rather than an empty JArray.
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
        /// 将MQTT发布主题节点转化为MQTT发布主题视图
        /// </summary>
        /// <param name="param">MQTT发布主题节点</param>
        /// <returns>MQTT发布主题视图</returns>
        public JToken ToView(XmlNode param)
        {
                log.Debug("将云帆MQTT发布主题节点转化为云帆MQTT发布主题视图...");
                JToken topicJToken = new JObject();

                // The topic_prefix attribute text is stored as Prefix. A missing attribute gives a
                // JSON null.
                string topicPrefix = null;
                XmlAttribute topicPrefixAttr = param.Attributes["topic_prefix"];
                if (topicPrefixAttr != null)
                {
                    topicPrefix = topicPrefixAttr.Value;
                }
                else
                {
                    log.Warn("无法获取云帆MQTT发布主题节点的name属性");
                }
                topicJToken["Prefix"] = topicPrefix;

                // slot becomes OrderNumber. It defaults to 0 when missing or empty, and
                // non-numeric text makes int.Parse throw FormatException.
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
                        log.Warn("无法获取云帆MQTT发布主题节点的slot属性的值字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取云帆MQTT发布主题节点的slot属性");
                }
                topicJToken["OrderNumber"] = orderNumber;

                // The relative XPath "VAR" matches only direct child elements named VAR, not
                // deeper ones. No matches returns an empty list, which the Count check skips.
                XmlNodeList variableXmlNodes = param.SelectNodes("VAR");
                if (variableXmlNodes != null && variableXmlNodes.Count > 0)
                {
                    JArray variableJArray = VariableXmlReader.ToView(variableXmlNodes);
                    // VariableList is left out entirely, not set to an empty array, when there are
                    // no variables. Consumers must treat a missing key as no variables.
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
