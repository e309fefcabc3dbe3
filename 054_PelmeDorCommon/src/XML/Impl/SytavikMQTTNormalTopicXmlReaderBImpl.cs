/*
 * Reads a normal-topic XML element into a JSON object that holds a Count and, when present, lists
 * of publish and subscribe topic views. The number attribute becomes Count. The element's direct
 * PUB and SUB children go to the injected publish and subscribe readers, whose arrays are stored
 * under PUBTopicList and SUBTopicList. The list overload applies the single-node overload to every
 * node. Both reader fields must be set before converting any node that has PUB or SUB children.
 */
namespace PelmeDor.Common.XML.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using Newtonsoft.Json.Linq;
    using NLog;
    using System;
    using System.Xml;

    [AppService(Name = "SytavikMQTTNormalTopicXmlReaderB", Type = typeof (ISytavikMQTTNormalTopicXmlReaderB))]
    public class SytavikMQTTNormalTopicXmlReaderBImpl : ISytavikMQTTNormalTopicXmlReaderB
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        //   创恒MQTT发布主题XMLReader B接口实现类
        [AppResource("SytavikMQTTPUBTopicXmlReaderB")]
        public ISytavikMQTTPUBTopicXmlReaderB PUBTopicXmlReader;
        //   创恒MQTT订阅主题XMLReader B接口实现类
        [AppResource("SytavikMQTTSUBTopicXmlReaderB")]
        public ISytavikMQTTSUBTopicXmlReaderB SUBTopicXmlReader;

        /// <summary>
        ///     将创恒MQTT普通主题节点列表转化为创恒MQTT普通主题视图列表.
        /// </summary>
        /// <param name="param">
        ///     创恒MQTT普通主题节点列表.
        /// </param>
        /// <returns>
        ///     创恒MQTT普通主题视图列表.
        /// </returns>
        public JArray ToView(XmlNodeList param)
        {
            // 日志
            log.Debug("将创恒MQTT普通主题节点列表转化为创恒MQTT普通主题视图列表...");

            JArray normalTopicListJArray = new JArray();
            // 逐条转化
            foreach (XmlNode node in param)
            {
                JToken normalTopicJToken = ToView(node);
                if (normalTopicJToken != null)
                {
                    normalTopicListJArray.Add(normalTopicJToken);
                }
            }

            // 日志
            log.Debug("转化完成");

            // An empty node list gives null rather than an empty array.
            return (normalTopicListJArray.Count > 0) ? normalTopicListJArray : null;
        }

        /// <summary>
        ///     将创恒MQTT普通主题节点转化为创恒MQTT普通主题视图.
        /// </summary>
        /// <param name="param">
        ///     创恒MQTT普通主题节点.
        /// </param>
        /// <returns>
        ///     创恒MQTT普通主题视图.
        /// </returns>
        public JToken ToView(XmlNode param)
        {
            // 日志
            log.Debug("将创恒MQTT普通主题节点转化为创恒MQTT普通主题视图...");

            // 视图
            JToken view = new JObject();
            // 创恒MQTT发布主题视图列表和创恒MQTT订阅主题视图列表
            // 转化
            //  发布主题和订阅主题的数量
            int topicCount = 0;
            // Count defaults to 0, with a warning, when number is missing or empty; a non-numeric
            // value makes int.Parse throw. Count is taken as written and is not compared with the
            // number of PUB and SUB children.
            XmlAttribute numberAtt = param.Attributes["number"];
            if (numberAtt != null)
            {
                string numberStr = numberAtt.Value;
                if ((numberStr != null) && (numberStr.Length > 0))
                {
                    topicCount = int.Parse(numberStr);
                }
                else
                {
                    log.Warn("无法获取创恒MQTT普通主题的number节点的字符串");
                }
            }
            else
            {
                log.Warn("无法获取创恒MQTT普通主题的number节点");
            }
            view["Count"] = topicCount;
            //  发布主题
            XmlNodeList pubTopicNodeList = param.SelectNodes("PUB");
            // SelectNodes("PUB") matches only direct children named PUB. When there are none, the
            // PUBTopicList key is left out of the view altogether rather than set to an empty
            // array.
            if ((pubTopicNodeList != null) && (pubTopicNodeList.Count > 0))
            {
                JArray pubTopicListJArray = PUBTopicXmlReader.ToView(pubTopicNodeList);
                // The publish reader may return null, and only a non-empty array is stored.
                if ((pubTopicListJArray != null) && (pubTopicListJArray.Count > 0))
                {
                    view["PUBTopicList"] = pubTopicListJArray;
                }
            }
            //  订阅主题
            XmlNodeList subTopicNodeList = param.SelectNodes("SUB");
            // SUB children follow the same rules; a node with no SUB children has no SUBTopicList
            // key.
            if ((subTopicNodeList != null) && (subTopicNodeList.Count > 0))
            {
                JArray subTopicListJArray = SUBTopicXmlReader.ToView(subTopicNodeList);
                if ((subTopicListJArray != null) && (subTopicListJArray.Count > 0))
                {
                    view["SUBTopicList"] = subTopicListJArray;
                }
            }

            // 日志
            log.Debug("转化完成");

            // A new view is returned even when the element has no attributes or children, so the
            // single-node overload never gives null.
            return view;
        }
    }
}
