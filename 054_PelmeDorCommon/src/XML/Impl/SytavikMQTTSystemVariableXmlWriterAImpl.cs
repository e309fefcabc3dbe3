/*
 * Turns system-variable JSON views back into VAR elements, writing one attribute per view key.
 * Booleans become "1" or "0", which the reader turns back into the same values by comparing with
 * "1". The list overload calls the single-token overload per entry and returns detached elements;
 * the caller, such as the system-topic writer, appends them.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SytavikMQTTSystemVariableXmlWriterA", Type = typeof(ISytavikMQTTSystemVariableXmlWriterA))]
    public class SytavikMQTTSystemVariableXmlWriterAImpl : ISytavikMQTTSystemVariableXmlWriterA
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Preserves array order and returns null when the array is empty. A null array throws on
        /// the foreach.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray)
        {
            log.Debug("将博远MQTT变量视图列表转化为博远MQTT变量节点列表...");

            List<XmlNode> nodeList = new List<XmlNode>();

            foreach(JToken jToken in variableJArray)
            {
                XmlNode variableNode = ToNode(doc, parentNode, jToken);
                if(variableNode != null)
                {
                    nodeList.Add(variableNode);
                }
            }

            log.Debug("转化完成");

            if(nodeList.Count > 0)
            {
                return nodeList;
            }

            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken)
        {
            log.Debug("将博远MQTT变量视图转化为博远MQTT变量节点...");

            // Created through doc but not inserted into the tree. parentNode does not take part in
            // building it.
            XmlNode node = doc.CreateElement("VAR");

            //名称
            string name = variableJToken.Value<string>("Name");
            XmlAttribute nameAtt = doc.CreateAttribute("name");
            nameAtt.Value = name;
            node.Attributes.Append(nameAtt);

            //数据类型
            string dataType = variableJToken.Value<string>("DataType");
            XmlAttribute dataTypeAtt = doc.CreateAttribute("mode");
            dataTypeAtt.Value = dataType;
            node.Attributes.Append(dataTypeAtt);

            //服务质量 Quality of service
            string qos = variableJToken.Value < string>("QoS");
            XmlAttribute qosAtt = doc.CreateAttribute("qos");
            qosAtt.Value = qos;
            node.Attributes.Append(qosAtt);

            //自动同步 OPC
            bool OPC = variableJToken.Value<bool>("OPC");
            XmlAttribute OPCAtt = doc.CreateAttribute("opc");
            // Written as "1" or "0" because the reader treats only "1" as true. OPC true becomes
            // "1" and reads back as true.
            OPCAtt.Value = OPC ? "1" : "0";
            node.Attributes.Append(OPCAtt);

            //保留
            bool retain = variableJToken.Value<bool>("Retain");
            XmlAttribute retainAtt = doc.CreateAttribute("retain");
            // A view that came from a VAR element with no retain attribute carries true, so the
            // element is written back with retain="1".
            retainAtt.Value = retain ? "1" : "0";
            node.Attributes.Append(retainAtt);

            //自动时间
            string interval = variableJToken.Value<string>("Interval");
            XmlAttribute intervalAtt = doc.CreateAttribute("interval");
            intervalAtt.Value = interval;
            node.Attributes.Append(intervalAtt);

            //写历史
            bool history = variableJToken.Value<bool>("History");
            XmlAttribute historyAtt = doc.CreateAttribute("history");
            historyAtt.Value = history ? "1" : "0";
            node.Attributes.Append(historyAtt);

            //序号
            int orderNumber = variableJToken.Value<int>("OrderNumber");
            XmlAttribute slotAtt = doc.CreateAttribute("slot");
            slotAtt.Value = orderNumber.ToString();
            node.Attributes.Append(slotAtt);

            log.Debug("转化完成");

            return node;
        }
    }
}
