/*
 * Turns subscribe-topic XML elements into JSON view objects. The list overload maps each node
 * through the single-node overload, which reads name, qos and slot into Url, QoS and OrderNumber.
 * Unlike the publish reader, it builds no display name and no variable list. A missing attribute
 * is logged as a warning and leaves null or zero in the view.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "DefaultMQTTSUBTopicXmlReader", Type = typeof(IDefaultMQTTSUBTopicXmlReader))]
    public class DefaultMQTTSUBTopicXmlReaderImpl : IDefaultMQTTSUBTopicXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns null rather than an empty array when there are no nodes.
        /// </summary>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将MQTT订阅主题节点列表转化为MQTT订阅主题视图列表...");
            JArray topicViewJA = new JArray();
            foreach (XmlNode topicNode in param)
            {
                JToken topicViewJT = ToView(topicNode);
                if (topicViewJT != null)
                {
                    topicViewJA.Add(topicViewJT);
                }
            }
            log.Debug("转化完成");
            if (topicViewJA.Count > 0)
            {
                return topicViewJA;
            }
            return null;
        }

        public JToken ToView(XmlNode param)
        {
            log.Debug("将MQTT订阅主题节点转化为MQTT订阅主题视图...");
            JToken topicViewJT = new JObject();
            //订阅主题名称
            string topicName = null;
            XmlAttribute urlAttr = param.Attributes["name"];
            if (urlAttr != null)
            {
                string urlAttrValue = urlAttr.Value;
                // An empty name counts as missing, so Url stays null.
                if (urlAttrValue != null && urlAttrValue.Length > 0)
                {
                    topicName = urlAttrValue;
                }
                else
                {
                    log.Warn("无法获取默认MQTT订阅主题节点的name属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取默认MQTT订阅主题节点的name属性");
            }
            topicViewJT["Url"] = topicName;
            //订阅主题服务质量
            string topicQoS = null;
            XmlAttribute qosAttr = param.Attributes["qos"];
            if (qosAttr != null)
            {
                // qos is copied as it stands, so an empty attribute yields an empty string.
                topicQoS = qosAttr.Value;
            }
            else
            {
                log.Warn("无法获取默认MQTT订阅主题节点的qos属性");
            }
            topicViewJT["QoS"] = topicQoS;
            //订阅主题序号
            int topicOrderNumber = 0;
            XmlAttribute slotAttr = param.Attributes["slot"];
            if (slotAttr != null)
            {
                string slotAttrValue = slotAttr.Value;
                if (slotAttrValue != null && slotAttrValue.Length > 0)
                {
                    // Non-numeric text makes int.Parse throw out of both overloads. An empty or
                    // missing slot leaves OrderNumber at 0.
                    topicOrderNumber = int.Parse(slotAttrValue);
                }
                else
                {
                    log.Warn("无法获取默认MQTT订阅主题节点的slot属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取默认MQTT订阅主题节点的slot属性");
            }
            topicViewJT["OrderNumber"] = topicOrderNumber;
            log.Debug("转化完成");
            return topicViewJT;
        }
    }
}
