/*
 * Writes JSON variable views back to VAR elements, the leaf of the device, group and variable
 * writer chain: name, mode, type, opc, addr_offset, addr_bit and slot are filled from Name,
 * DataType, IOType, OPC, AddrOffset, BitOffset and OrderNumber, the same pairs the variable reader
 * uses. The nodes are returned, not appended; the group writer attaches them.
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
    [AppService(Name = "PLCVariableXmlWriter", Type = typeof(IPLCVariableXmlWriter))]
    public class PLCVariableXmlWriterImpl : IPLCVariableXmlWriter {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// An empty array yields null, and a null array fails in the foreach.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray) {
            log.Debug("将PLC变量视图列表转化为PLC变量节点列表...");
            List<XmlNode> nodeList = new List<XmlNode>();
            foreach (JToken variableJToken in variableJArray) {
                XmlNode variableNode = ToNode(doc, parentNode, variableJToken);

                if(variableNode != null) {
                    nodeList.Add(variableNode);
                }
            }
            log.Debug("转化完成");

            if(nodeList.Count > 0) {
                return nodeList;
            }

            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken) {
            log.Debug("将PLC变量视图转化为PLC变量节点...");
            XmlNode variableNode = doc.CreateElement("VAR");

            String name = variableJToken.Value<String>("Name");
            XmlAttribute nameAttribute = doc.CreateAttribute("name");
            nameAttribute.Value = name;
            variableNode.Attributes.Append(nameAttribute);

            String dataType = variableJToken.Value<String>("DataType");
            XmlAttribute dataTypeAttribute = doc.CreateAttribute("mode");
            dataTypeAttribute.Value = dataType;
            variableNode.Attributes.Append(dataTypeAttribute);

            String ioType = variableJToken.Value<String>("IOType");
            XmlAttribute ioTypeAttribute = doc.CreateAttribute("type");
            ioTypeAttribute.Value = ioType;
            variableNode.Attributes.Append(ioTypeAttribute);

            // A false or absent OPC writes "0", so a variable read with a missing opc is written
            // back as opc="0".
            bool opc = variableJToken.Value<bool>("OPC");
            XmlAttribute opcAttribute = doc.CreateAttribute("opc");
            opcAttribute.Value = opc ? "1" : "0";
            variableNode.Attributes.Append(opcAttribute);

            // Integers from the reader come back as decimal text, so addr_offset="007" read as 7
            // is written as "7", and a missing addr_offset is written as "0".
            String addrOffset = variableJToken.Value<String>("AddrOffset");
            XmlAttribute addrOffsetAttribute = doc.CreateAttribute("addr_offset");
            addrOffsetAttribute.Value = addrOffset;
            variableNode.Attributes.Append(addrOffsetAttribute);

            String bitOffset = variableJToken.Value<String>("BitOffset");
            XmlAttribute bitOffsetAttribute = doc.CreateAttribute("addr_bit");
            bitOffsetAttribute.Value = bitOffset;
            variableNode.Attributes.Append(bitOffsetAttribute);

            // OrderNumber is written to slot the same way, so a missing slot on input becomes
            // slot="0" on output.
            String orderNumberString = variableJToken.Value<String>("OrderNumber");
            XmlAttribute orderNumberAttribute = doc.CreateAttribute("slot");
            orderNumberAttribute.Value = orderNumberString;
            variableNode.Attributes.Append(orderNumberAttribute);

            log.Debug("转化完成");
            return variableNode;
        }
    }
}
