/*
 * Writes JSON variable-group views back to XML: each view becomes a new GRP element with
 * addr_type, m_addr, addr_offset, byte_count, var_count and slot attributes, plus VAR children
 * built by the injected variable writer. The device writer calls it with the DEV element as parent
 * and appends the returned nodes itself, since nothing here attaches them to parentNode.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using NLog;
using Newtonsoft.Json.Linq;



namespace PelmeDor.Common.XML.Impl {

    [AppService(Name = "PLCVariableGroupXmlWriter", Type = typeof(IPLCVariableGroupXmlWriter))]
    public class PLCVariableGroupXmlWriterImpl : IPLCVariableGroupXmlWriter {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("PLCVariableXmlWriter")]
        public IPLCVariableXmlWriter VariableXmlWriter;

        /// <summary>
        /// An empty array yields null, not an empty list.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray) {
            log.Debug("将PLC变量分组视图列表转化为PLC变量分组节点列表...");
            List<XmlNode> nodeList = new List<XmlNode>();
            foreach (JToken groupJToken in groupJArray) {
                XmlNode groupNode = ToNode(doc, parentNode, groupJToken);

                if(groupNode != null) {
                    nodeList.Add(groupNode);
                }
            }
            log.Debug("转化完成");

            if(nodeList.Count > 0) {
                return nodeList;
            }

            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken) {
            log.Debug("将PLC变量分组视图转化为PLC变量分组节点");
            XmlNode groupNode = doc.CreateElement("GRP");

            String storageArea = groupJToken.Value<String>("StorageArea");
            XmlAttribute storageAreaAttribute = doc.CreateAttribute("addr_type");
            storageAreaAttribute.Value = storageArea;
            groupNode.Attributes.Append(storageAreaAttribute);

            // AddrOffset feeds m_addr while PLCAddrOffset feeds addr_offset; the two keys are
            // separate, and only PLCAddrOffset is set by the group reader.
            String addrOffset = groupJToken.Value<String>("AddrOffset");
            XmlAttribute addrOffsetAttribute = doc.CreateAttribute("m_addr");
            addrOffsetAttribute.Value = addrOffset;
            groupNode.Attributes.Append(addrOffsetAttribute);

            // The reader stores PLCAddrOffset as an integer; Value<String> turns 16 into "16".
            String plcAddrOffset = groupJToken.Value<String>("PLCAddrOffset");
            XmlAttribute plcAddrOffsetAttribute = doc.CreateAttribute("addr_offset");
            plcAddrOffsetAttribute.Value = plcAddrOffset;
            groupNode.Attributes.Append(plcAddrOffsetAttribute);

            // ByteCount, Count and OrderNumber are not filled by the group reader, so these
            // attributes depend on keys added elsewhere.
            String byteCount = groupJToken.Value<String>("ByteCount");
            XmlAttribute byteCountAttribute = doc.CreateAttribute("byte_count");
            byteCountAttribute.Value = byteCount;
            groupNode.Attributes.Append(byteCountAttribute);

            String groupCount = groupJToken.Value<String>("Count");
            XmlAttribute groupCountAttribute = doc.CreateAttribute("var_count");
            groupCountAttribute.Value = groupCount;
            groupNode.Attributes.Append(groupCountAttribute);

            String orderNumber = groupJToken.Value<String>("OrderNumber");
            XmlAttribute orderNumberAttribute = doc.CreateAttribute("slot");
            orderNumberAttribute.Value = orderNumber;
            groupNode.Attributes.Append(orderNumberAttribute);

            // A missing or non-array VariableList leaves the group without VAR children.
            JArray variableJArray = groupJToken["VariableList"] as JArray;
            if(variableJArray != null && variableJArray.Count > 0) {
                // groupNode is passed as parent, and the returned VAR nodes are appended in array
                // order.
                List<XmlNode> variableNodeList = VariableXmlWriter.ToNode(doc, groupNode, variableJArray);
                if(variableNodeList != null && variableNodeList.Count > 0) {
                    foreach(XmlNode variableNode in variableNodeList) {
                        groupNode.AppendChild(variableNode);
                    }
                }
            }

            log.Debug("转化完成");
            return groupNode;
        }
    }
}
