/*
 * Turns history-topic JSON objects back into "record" elements that carry topic, single_tab_max,
 * qos and retain attributes, using the same key names the history-topic reader produces. The list
 * overload maps each array entry through the single-token overload and collects the non-null
 * results. The created elements belong to doc but are not inserted anywhere, so the caller must
 * append the returned nodes.
 */
namespace PelmeDor.Common.XML.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using Newtonsoft.Json.Linq;
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.Xml;

    [AppService(Name = "SytavikMQTTHistoryTopicXmlWriterB", Type = typeof (ISytavikMQTTHistoryTopicXmlWriterB))]
    public class SytavikMQTTHistoryTopicXmlWriterBImpl : ISytavikMQTTHistoryTopicXmlWriterB
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        ///     将创恒MQTT历史主题视图列表转化为创恒MQTT历史主题节点列表.
        /// </summary>
        /// <param name="doc">
        ///     PelmeDor XML文档.
        /// </param>
        /// <param name="parentNode">
        ///     父节点.
        /// </param>
        /// <param name="topicJArray">
        ///     创恒MQTT历史主题集合.
        /// </param>
        /// <returns>
        ///     创恒MQTT历史主题节点列表.
        /// </returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray topicJArray)
        {
            // 日志
            log.Debug("将创恒MQTT历史主题视图列表转化为创恒MQTT历史主题节点列表...");
            // 逐个转化
            List<XmlNode> historyTopicNodeList = new List<XmlNode>();
            foreach (JToken topicJToken in topicJArray)
            {
                XmlNode historyTopicNode = ToNode(doc, parentNode, topicJToken);
                if (historyTopicNode != null)
                {
                    historyTopicNodeList.Add(historyTopicNode);
                }
            }
            // 日志
            log.Debug("转化完成");
            // An empty array gives null instead of an empty list, so callers must test for null.
            return (historyTopicNodeList.Count > 0) ? historyTopicNodeList : null;
        }

        /// <summary>
        ///     将创恒MQTT历史主题视图转化为创恒MQTT历史他主题节点.
        /// </summary>
        /// <param name="doc">
        ///     PelmeDor XML文档.
        /// </param>
        /// <param name="parentNode">
        ///     父节点.
        /// </param>
        /// <param name="topicJToken">
        ///     创恒MQTT历史主题视图.
        /// </param>
        /// <returns>
        ///     创恒MQTT历史主题节点.
        /// </returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken topicJToken)
        {
            // 日志
            log.Debug("将创恒MQTT历史主题视图转化为创恒MQTT历史他主题节点...");

            // 节点
            XmlNode historyTopicNode = doc.CreateElement("record");
            // 转化
            // 默认的主题
            string prefix = topicJToken.Value<string>("Prefix");
            // Prefix is read with Value<string>, so a JSON string is copied as is into the topic
            // attribute.
            XmlAttribute topAtt = doc.CreateAttribute("topic");
            topAtt.Value = prefix;
            historyTopicNode.Attributes.Append(topAtt);
            // 一个表格最多数据数
            string singleTableMax = topicJToken.Value<string>("SingleTabMax");
            XmlAttribute singleTableMaxAtt = doc.CreateAttribute("single_tab_max");
            singleTableMaxAtt.Value = singleTableMax;
            historyTopicNode.Attributes.Append(singleTableMaxAtt);
            // QoS
            string qos = topicJToken.Value<string>("QoS");
            XmlAttribute qosAtt = doc.CreateAttribute("qos");
            qosAtt.Value = qos;
            historyTopicNode.Attributes.Append(qosAtt);
            // 保留信息
            bool retain = topicJToken.Value<bool>("Retain");
            XmlAttribute retainAtt = doc.CreateAttribute("retain");
            // Retain is encoded as "1" or "0". The reader treats only "1" as true, so both true
            // and false survive a round trip.
            retainAtt.Value = retain ? "1" : "0";
            historyTopicNode.Attributes.Append(retainAtt);

            // 日志
            log.Debug("转化完成");

            // The record element is returned without being attached to parentNode or to the
            // document.
            return historyTopicNode;
        }
    }
}
