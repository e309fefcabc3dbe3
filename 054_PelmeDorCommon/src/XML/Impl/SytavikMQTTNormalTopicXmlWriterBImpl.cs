/*
 * Builds a "norm_data" element from a normal-topic JSON view. Count becomes the number attribute.
 * The PUBTopicList and SUBTopicList arrays go to the injected publish and subscribe writers, and
 * their nodes are appended directly under norm_data, publish nodes first. This matches the
 * normal-topic reader, which looks for PUB and SUB as direct children. The list overload applies
 * the single-token overload to each array entry and leaves inserting the results into the document
 * to the caller.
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

    [AppService(Name = "SytavikMQTTNormalTopicXmlWriterB", Type = typeof (ISytavikMQTTNormalTopicXmlWriterB))]
    public class SytavikMQTTNormalTopicXmlWriterBImpl : ISytavikMQTTNormalTopicXmlWriterB
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        //   创恒MQTT发布主题XMLWriter B接口实现类
        [AppResource("SytavikMQTTPUBTopicXmlWriterB")]
        public ISytavikMQTTPUBTopicXmlWriterB PUBTopicXmlWriter;
        //   创恒MQTT订阅主题XMLWriter B接口实现类
        [AppResource("SytavikMQTTSUBTopicXmlWriterB")]
        public ISytavikMQTTSUBTopicXmlWriterB SUBTopicXmlWriter;

        /// <summary>
        ///     将创恒MQTT普通主题视图列表转化为创恒MQTT普通主题节点列表.
        /// </summary>
        /// <param name="doc">
        ///     PelmeDor XML文档.
        /// </param>
        /// <param name="parentNode">
        ///     父节点.
        /// </param>
        /// <param name="topicJArray">
        ///     创恒MQTT普通主题集合.
        /// </param>
        /// <returns>
        ///     创恒MQTT普通主题节点列表.
        /// </returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray topicJArray)
        {
            // 日志
            log.Debug("将创恒MQTT普通主题视图列表转化为创恒MQTT普通主题节点列表...");

            // 逐个转化
            List<XmlNode> normalTopicNodeList = new List<XmlNode>();
            foreach (JToken topicJToken in topicJArray)
            {
                XmlNode normalTopicNode = ToNode(doc, parentNode, topicJToken);
                if (normalTopicNode != null)
                {
                    normalTopicNodeList.Add(normalTopicNode);
                }
            }

            // 日志
            log.Debug("转化完成");

            // An empty array gives null instead of an empty list.
            return (normalTopicNodeList.Count > 0) ? normalTopicNodeList : null;
        }

        /// <summary>
        ///     将创恒MQTT普通主题视图转化为创恒MQTT普通主题节点.
        /// </summary>
        /// <param name="doc">
        ///     PelmeDor XML文档.
        /// </param>
        /// <param name="parentNode">
        ///     父节点.
        /// </param>
        /// <param name="topicJToken">
        ///     创恒MQTT普通主题视图.
        /// </param>
        /// <returns>
        ///     创恒MQTT普通主题节点.
        /// </returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken topicJToken)
        {
            // 日志
            log.Debug("将创恒MQTT普通主题视图转化为创恒MQTT普通主题节点...");

            // 节点
            XmlNode normalTopicNode = doc.CreateElement("norm_data");
            // 转化
            //  发布主题和订阅主题的数量
            int topicCount = topicJToken.Value<int>("Count");
            // Count is written with int.ToString, so 3 gives number="3". The value is not
            // recomputed from the lengths of the two lists.
            XmlAttribute numberAtt = doc.CreateAttribute("number");
            numberAtt.Value = topicCount.ToString();
            normalTopicNode.Attributes.Append(numberAtt);
            //  发布主题
            JArray pubTopicListJArray = topicJToken["PUBTopicList"] as JArray;
            // A missing key, a non-array value or an empty array skips publish output, because the
            // as JArray cast gives null for anything that is not an array.
            if ((pubTopicListJArray != null) && (pubTopicListJArray.Count > 0))
            {
                // The new norm_data element is passed as the parent, but the returned nodes are
                // still attached here, in the order the writer returns them.
                List<XmlNode> topicNodeList =
                    PUBTopicXmlWriter.ToNode(doc, normalTopicNode, pubTopicListJArray);
                if ((topicNodeList != null) && (topicNodeList.Count > 0))
                {
                    foreach (XmlNode topicNode in topicNodeList)
                    {
                        // AppendChild adds each node after any already present, so publish nodes
                        // keep their array order.
                        normalTopicNode.AppendChild(topicNode);
                    }
                }
            }
            //  订阅主题
            JArray subTopicListJArray = topicJToken["SUBTopicList"] as JArray;
            // Subscribe output is handled after publish output, so in the written XML every
            // subscribe child follows all publish children.
            if ((subTopicListJArray != null) && (subTopicListJArray.Count > 0))
            {
                List<XmlNode> topicNodeList =
                    SUBTopicXmlWriter.ToNode(doc, normalTopicNode, subTopicListJArray);
                if ((topicNodeList != null) && (topicNodeList.Count > 0))
                {
                    foreach (XmlNode topicNode in topicNodeList)
                    {
                        normalTopicNode.AppendChild(topicNode);
                    }
                }
            }
            // 日志
            log.Debug("转化完成");

            // The element is returned without being inserted under parentNode.
            return normalTopicNode;

        }
    }
}
