/*
 * Converts XML history-topic elements into JSON objects with Prefix, SingleTabMax, QoS and Retain
 * keys, and fills a default for each missing attribute. The list overload passes every node to the
 * single-node overload and collects the results. The single-node overload reads its four
 * attributes independently, so their order in the XML does not matter. Calls share no state other
 * than the static logger.
 */
namespace PelmeDor.Common.XML.Impl
{
    using Mimevan.Tools.Bus.Local;
    using Newtonsoft.Json.Linq;
    using NLog;
    using System;
    using System.Xml;

    [AppService(Name = "SytavikMQTTHistoryTopicXmlReaderB", Type = typeof (ISytavikMQTTHistoryTopicXmlReaderB))]
    public class SytavikMQTTHistoryTopicXmlReaderBImpl : ISytavikMQTTHistoryTopicXmlReaderB
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        ///     将创恒MQTT历史主题节点列表转化为创恒MQTT历史主题视图列表.
        /// </summary>
        /// <param name="param">
        ///     创恒MQTT历史主题节点列表.
        /// </param>
        /// <returns>
        ///     创恒MQTT历史主题视图列表.
        /// </returns>
        public JArray ToView(XmlNodeList param)
        {
            // 日志
            log.Debug("将创恒MQTT历史主题节点列表转化为创恒MQTT历史主题视图列表...");

            JArray historyTopicListJArray = new JArray();
            // 逐条转化
            foreach (XmlNode node in param)
            {
                JToken historyTopicJToken = ToView(node);
                if (historyTopicJToken != null)
                {
                    historyTopicListJArray.Add(historyTopicJToken);
                }
            }

            // 日志
            log.Debug("转化完成");

            // An empty node list gives null rather than an empty array, so callers must test for
            // null before using the result.
            return (historyTopicListJArray.Count > 0) ? historyTopicListJArray : null;
        }

        /// <summary>
        ///     将创恒MQTT历史主题节点转化为创恒MQTT历史主题视图.
        /// </summary>
        /// <param name="param">
        ///     创恒MQTT历史主题节点.
        /// </param>
        /// <returns>
        ///     创恒MQTT历史主题视图.
        /// </returns>
        public JToken ToView(XmlNode param)
        {
            // 日志
            log.Debug("将创恒MQTT历史主题节点转化为创恒MQTT历史主题视图...");

            // 视图
            JToken view = new JObject();
            // 默认的主题
            // 转化
            string prefix = null;
            // A missing topic attribute leaves Prefix as JSON null, while an empty attribute
            // stores an empty string.
            XmlAttribute topicAtt = param.Attributes["topic"];
            if (topicAtt != null)
            {
                prefix = topicAtt.Value;
            }
            view["Prefix"] = prefix;

            // SingleTabMax defaults to 100 when single_tab_max is absent or empty. Any other text
            // goes to int.Parse, which throws on non-numeric input such as "abc", and this method
            // does not catch it.
            int singleTableMax = 100;
            XmlAttribute singleTableMaxAtt = param.Attributes["single_tab_max"];
            if (singleTableMaxAtt != null)
            {
                string singleTableMaxStr = singleTableMaxAtt.Value;
                if ((singleTableMaxStr != null) && (singleTableMaxStr.Length > 0))
                {
                    singleTableMax = int.Parse(singleTableMaxStr);
                }
            }
            view["SingleTabMax"] = singleTableMax;

            // QoS stays a string, so qos="1" is stored as the text "1" and not the number 1.
            string qos = "2";
            XmlAttribute qosAtt = param.Attributes["qos"];
            if (qosAtt != null)
            {
                qos = qosAtt.Value;
            }
            view["QoS"] = qos;

            // Once the attribute exists, only the exact text "1" gives true: retain="0",
            // retain="true" and retain="" all give false. A missing attribute keeps the default of
            // true.
            bool retain = true;
            XmlAttribute retainAtt = param.Attributes["retain"];
            if (retainAtt != null)
            {
                string retainStr = retainAtt.Value;
                retain = retainStr == "1";
            }
            view["Retain"] = retain;

            // 日志
            log.Debug("转化完成");

            return view;
        }
    }
}
