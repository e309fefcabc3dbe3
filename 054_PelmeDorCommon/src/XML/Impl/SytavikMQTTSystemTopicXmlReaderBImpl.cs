/*
 * Reads MQTT system topic elements into JSON views. The list overload maps each node through the
 * single-node overload and returns null when nothing was produced. The single-node overload stores
 * the topic_prefix attribute as Prefix and the slot attribute as OrderNumber. It selects the
 * element's direct VAR children and hands them to the variable reader, whose array becomes
 * VariableList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTSystemTopicXmlReaderB", Type = typeof(ISytavikMQTTSystemTopicXmlReaderB))]
    public class SytavikMQTTSystemTopicXmlReaderBImpl : ISytavikMQTTSystemTopicXmlReaderB
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Used only when the topic element has at least one VAR child.
        /// </summary>
        [AppResource("SytavikMQTTSystemVariableXmlReaderB")]
        public ISytavikMQTTSystemVariableXmlReaderB VariableXmlReader;
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将瑞景MQTT系统主题节点列表转化为瑞景MQTT系统主题视图列表...");
            var topicJArray = new JArray();
            foreach (XmlNode itemNode in param)
            {
                var item = ToView(itemNode);
                if (item != null)
                {
                    topicJArray.Add(item);
                }
            }
            log.Debug("转化完成");
            // Returns null for an empty result rather than an empty array, which lets the MQTT
            // reader leave SystemTopicList out.
            if (topicJArray.Count > 0)
            {
                return topicJArray;
            }
            return null;
        }
        public JToken ToView(XmlNode param)
        {
            log.Debug("将瑞景MQTT系统主题节点转化为瑞景MQTT系统主题视图...");
            var topicJToken = new JObject();
            #region 主体参数
            string name = null;
            // The Attributes indexer returns null for a missing attribute; Prefix is then stored
            // as a JSON null and a warning is logged.
            var nameAttr = param.Attributes["topic_prefix"];
            if (nameAttr != null)
            {
                name = nameAttr.Value;
            }
            else
            {
                log.Warn("无法获取瑞景MQTT系统主题节点的name属性");
            }
            topicJToken["Prefix"] = name;
            // OrderNumber stays 0 when slot is absent or empty.
            var slot = 0;//顺序号
            var slotAttr = param.Attributes["slot"];
            if (slotAttr != null)
            {
                var slotStr = slotAttr.Value;
                if (slotStr != null && slotStr.Length > 0)
                {
                    // int.Parse throws on non-numeric text: slot="3" gives OrderNumber 3, but
                    // slot="a" raises FormatException and aborts the whole list conversion.
                    slot = int.Parse(slotStr);
                }
                else
                {
                    log.Warn("无法获取瑞景MQTT系统主题节点的slot属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取瑞景MQTT系统主题节点的slot属性");
            }
            topicJToken["OrderNumber"] = slot;
            #endregion 主题参数
            #region 变量列表
            // The relative XPath matches only direct child elements named VAR, not deeper
            // descendants.
            var variableNodeList = param.SelectNodes("VAR");
            if (variableNodeList != null && variableNodeList.Count > 0)
            {
                var variableJArray = VariableXmlReader.ToView(variableNodeList);
                // VariableList is omitted entirely when there are no variables; the writers treat
                // a missing key the same as an empty one.
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    topicJToken["VariableList"] = variableJArray;
                }
            }
            #endregion 变量列表
            log.Debug("转化完成");
            return topicJToken;
        }
    }
}
