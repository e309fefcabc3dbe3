/*
 * Builds VAR XML elements from default MQTT variable JSON views; the publish-topic writer calls it
 * to fill each TOPIC element. The list overload converts each token through the single-token
 * overload. The single-token overload writes name, mode, type, opc, addr_offset, addr_bit and
 * slot. The nodes are created in the given document but are not appended to parentNode.
 */
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "DefaultMQTTVariableXmlWriter", Type = typeof(IDefaultMQTTVariableXmlWriter))]
    public class DefaultMQTTVariableXmlWriterImpl : IDefaultMQTTVariableXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// An empty array gives null instead of an empty list, and the topic writer then adds no
        /// children.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray)
        {
            log.Debug("将默认MQTT变量视图列表转化为默认MQTT变量节点列表...");
            List<XmlNode> nodeList = new List<XmlNode>();
            foreach (JToken variableJToken in variableJArray)
            {
                XmlNode node = ToNode(doc, parentNode, variableJToken);
                if (node != null)
                {
                    nodeList.Add(node);
                }
            }
            log.Debug("转化完成");
            if (nodeList.Count > 0)
            {
                return nodeList;
            }
            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken)
        {
            log.Debug("将默认MQTT变量视图转化为默认MQTT变量节点...");
            XmlNode variableNode = doc.CreateElement("VAR");
            //变量名称
            string varName = variableJToken.Value<string>("Name");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = varName;
            variableNode.Attributes.Append(nameAttr);
            //变量数据类型
            string varDataType = variableJToken.Value<string>("DataType");
            XmlAttribute modeAttr = doc.CreateAttribute("mode");
            modeAttr.Value = varDataType;
            variableNode.Attributes.Append(modeAttr);
            //变量输入输出类型
            string varIOType = variableJToken.Value<string>("IOType");
            XmlAttribute typeAttr = doc.CreateAttribute("type");
            typeAttr.Value = varIOType;
            variableNode.Attributes.Append(typeAttr);
            //OPC属性
            bool varOPC = variableJToken.Value<bool>("OPC");
            XmlAttribute opcAttr = doc.CreateAttribute("opc");
            // OPC is written as "1" or "0", matching the variable reader, which maps only "1" back
            // to true.
            opcAttr.Value = (varOPC ? 1 : 0).ToString();
            variableNode.Attributes.Append(opcAttr);
            //变量地址偏移量
            int varAddrOffset = variableJToken.Value<int>("AddrOffset");
            XmlAttribute addrOffsetAttr = doc.CreateAttribute("addr_offset");
            addrOffsetAttr.Value = varAddrOffset.ToString();
            variableNode.Attributes.Append(addrOffsetAttr);
            //变量BIT偏移量
            int varBitOffset = variableJToken.Value<int>("BitOffset");
            XmlAttribute addrBitAttr = doc.CreateAttribute("addr_bit");
            addrBitAttr.Value = varBitOffset.ToString();
            variableNode.Attributes.Append(addrBitAttr);
            //变量序号
            int varOrderNumber = variableJToken.Value<int>("OrderNumber");
            XmlAttribute slotAttr = doc.CreateAttribute("slot");
            slotAttr.Value = varOrderNumber.ToString();
            variableNode.Attributes.Append(slotAttr);
            log.Debug("转化完成");
            return variableNode;
        }
    }
}
