/*
 * Turns publish-topic XML elements into JSON view objects. The list overload maps each node
 * through the single-node overload. The single-node overload reads the name, qos and slot
 * attributes into Url, QoS and OrderNumber, and derives a display name from the slot. It hands the
 * child VAR elements to the injected variable reader to build VariableList. A missing attribute is
 * logged as a warning and leaves null or zero in the view rather than stopping the read.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "DefaultMQTTPUBTopicXmlReader", Type = typeof(IDefaultMQTTPUBTopicXmlReader))]
    public class DefaultMQTTPUBTopicXmlReaderImpl : IDefaultMQTTPUBTopicXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DefaultMQTTVariableXmlReader")]
        public IDefaultMQTTVariableXmlReader VariableXmlReader;

        /// <summary>
        /// Returns null rather than an empty array when the input holds no nodes, so callers must
        /// test for null.
        /// </summary>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将MQTT发布主题节点列表转化为MQTT发布主题视图列表...");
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
            log.Debug("将MQTT发布主题节点转化为MQTT发布主题视图...");
            JToken topicViewJT = new JObject();
            //发布主题名称
            string topicName = null;
            XmlAttribute urlAttr = param.Attributes["name"];
            if (urlAttr != null)
            {
                string urlAttrValue = urlAttr.Value;
                // An empty name attribute is treated like a missing one, and Url stays null.
                if (urlAttrValue != null && urlAttrValue.Length > 0)
                {
                    topicName = urlAttrValue;
                }
                else
                {
                    log.Warn("无法获取默认MQTT发布主题节点的name属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取默认MQTT发布主题节点的name属性");
            }
            topicViewJT["Url"] = topicName;
            //发布主题服务质量
            string topicQoS = null;
            XmlAttribute qosAttr = param.Attributes["qos"];
            if (qosAttr != null)
            {
                // qos is copied as text with no check, so an empty attribute gives an empty
                // string, not null.
                topicQoS = qosAttr.Value;
            }
            else
            {
                log.Warn("无法获取默认MQTT发布主题节点的qos属性");
            }
            topicViewJT["QoS"] = topicQoS;
            //发布主题序号
            int topicOrderNumber = 0;
            XmlAttribute slotAttr = param.Attributes["slot"];
            if (slotAttr != null)
            {
                string slotAttrValue = slotAttr.Value;
                if (slotAttrValue != null && slotAttrValue.Length > 0)
                {
                    // int.Parse throws on non-numeric text such as "a1", and the exception ends
                    // the whole list conversion.
                    topicOrderNumber = int.Parse(slotAttrValue);
                }
                else
                {
                    log.Warn("无法获取默认MQTT发布主题节点的slot属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取默认MQTT发布主题节点的slot属性");
            }
            topicViewJT["OrderNumber"] = topicOrderNumber;
            //发布主题显示名称
            string topicDisplayName = "Topic_" + topicOrderNumber.ToString();
            topicViewJT["Name"] = topicDisplayName;
            //发布主题下的变量列表
            XmlNodeList variableNodeList = param.SelectNodes("VAR");
            if (variableNodeList != null && variableNodeList.Count > 0)
            {
                JArray variableViewJA = VariableXmlReader.ToView(variableNodeList);
                // VariableList is set only when the reader returns a non-empty array; otherwise
                // the key is absent from the view, not null.
                if (variableViewJA != null && variableViewJA.Count > 0)
                {
                    topicViewJT["VariableList"] = variableViewJA;
                }
            }
            else
            {
                log.Warn("无法获取默认MQTT发布主题节点的变量节点列表");
            }
            log.Debug("转化完成");
            return topicViewJT;
        }
    }
}
