/*
 * Builds TOPIC XML elements from publish-topic JSON views, writing more layout attributes than the
 * publish reader reads. The list overload converts each token through the single-token overload
 * and collects the results. The single-token overload writes name, qos, addr_offset, byte_count,
 * var_count and slot. It then has the injected variable writer build VAR elements and appends them
 * as children of the topic. The single-token overload does not use parentNode, so the topic nodes
 * are returned unattached.
 */
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "DefaultMQTTPUBTopicXmlWriter", Type = typeof(IDefaultMQTTPUBTopicXmlWriter))]
    public class DefaultMQTTPUBTopicXmlWriterImpl : IDefaultMQTTPUBTopicXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DefaultMQTTVariableXmlWriter")]
        public IDefaultMQTTVariableXmlWriter VariableXmlWriter;

        /// <summary>
        /// An empty input array gives null rather than an empty list.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray topicJArray)
        {
            log.Debug("将默认MQTT主题视图列表转化为默认MQTT主题节点列表");
            List<XmlNode> topicNodeList = new List<XmlNode>();
            foreach (JToken topicToken in topicJArray)
            {
                XmlNode topicNode = ToNode(doc, parentNode, topicToken);
                if (topicNode != null)
                {
                    topicNodeList.Add(topicNode);
                }
            }
            log.Debug("转化完成");
            if (topicNodeList.Count > 0)
            {
                return topicNodeList;
            }
            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken topicJToken)
        {
            log.Debug("将默认MQTT主题视图转化为默认MQTT主题节点");
            XmlNode topicNode = doc.CreateElement("TOPIC");
            //发布主题名称
            string topicUrl = topicJToken.Value<string>("Url");
            XmlAttribute urlAttr = doc.CreateAttribute("name");
            urlAttr.Value = topicUrl;
            topicNode.Attributes.Append(urlAttr);
            //发布主题服务质量
            string topicQoS = topicJToken.Value<string>("QoS");
            XmlAttribute qosAttr = doc.CreateAttribute("qos");
            qosAttr.Value = topicQoS;
            topicNode.Attributes.Append(qosAttr);
            //发布主题地址偏移量
            int topicAddrOffset = topicJToken.Value<int>("AddrOffset");
            XmlAttribute addrOffsetAttr = doc.CreateAttribute("addr_offset");
            addrOffsetAttr.Value = topicAddrOffset.ToString();
            topicNode.Attributes.Append(addrOffsetAttr);
            //发布主题地址大小
            int topicByteCount = topicJToken.Value<int>("ByteCount");
            XmlAttribute byteCountAttr = doc.CreateAttribute("byte_count");
            byteCountAttr.Value = topicByteCount.ToString();
            topicNode.Attributes.Append(byteCountAttr);
            //变量数量
            int topicVarCount = topicJToken.Value<int>("Count");
            XmlAttribute varCountAttr = doc.CreateAttribute("var_count");
            varCountAttr.Value = topicVarCount.ToString();
            topicNode.Attributes.Append(varCountAttr);
            //发布主题序号
            int topicOrderNumber = topicJToken.Value<int>("OrderNumber");
            XmlAttribute slotAttr = doc.CreateAttribute("slot");
            slotAttr.Value = topicOrderNumber.ToString();
            topicNode.Attributes.Append(slotAttr);
            //发布主题下的变量列表
            JArray variableJA = topicJToken["VariableList"] as JArray;
            if (variableJA != null && variableJA.Count > 0)
            {
                // topicNode is passed as the parent, but the variable writer only creates the
                // nodes; this loop is what appends them.
                List<XmlNode> variableNodeList = VariableXmlWriter.ToNode(doc, topicNode, variableJA);
                if (variableNodeList != null && variableNodeList.Count > 0)
                {
                    foreach(XmlNode variableNode in variableNodeList)
                    {
                        topicNode.AppendChild(variableNode);
                    }
                }
            }
            log.Debug("转化完成");
            return topicNode;
        }
    }
}
