/*
 * Builds VAR XML elements from JSON variable objects, the reverse of the variable reader. Every
 * element gets all seven attributes: name, mode, type, opc, addr_offset, addr_bit and slot. The
 * attribute values come from Name, DataType, IOType, OPC, AddrOffset, BitOffset and OrderNumber.
 * The OPC flag is written as "1" or "0". The returned nodes are not attached to parentNode.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Names = new string[] { "ModBusVariableXmlWriter" }, Types = new Type[] { typeof(IModBusVariableXmlWriter) })]
    public class ModBusVariableXmlWriterImpl : IModBusVariableXmlWriter
    {
        // Returns null instead of an empty list when param has no items.
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            List<XmlNode> nodeList = new List<XmlNode>();
            foreach (JToken groupJToken in param)
            {
                XmlNode node = ToNode(doc, parentNode, groupJToken);
                if (node != null)
                {
                    nodeList.Add(node);
                }
            }
            if (nodeList.Count > 0)
            {
                return nodeList;
            }
            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            XmlNode node = doc.CreateElement("VAR");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = param.Value<string>("Name");
            node.Attributes.Append(nameAttr);
            XmlAttribute modeAttr = doc.CreateAttribute("mode");
            modeAttr.Value = param.Value<string>("DataType");
            node.Attributes.Append(modeAttr);
            XmlAttribute typeAttr = doc.CreateAttribute("type");
            typeAttr.Value = param.Value<string>("IOType");
            node.Attributes.Append(typeAttr);
            // A missing OPC key reads as false and is written as "0". true is written as "1",
            // which the reader turns back into true.
            bool opc = param.Value<bool>("OPC");
            XmlAttribute opcAttr = doc.CreateAttribute("opc");
            opcAttr.Value = opc ? "1" : "0";
            node.Attributes.Append(opcAttr);
            XmlAttribute addr_offsetAttr = doc.CreateAttribute("addr_offset");
            // Ints are written as text, so AddrOffset 5 becomes "5".
            addr_offsetAttr.Value = param.Value<string>("AddrOffset");
            node.Attributes.Append(addr_offsetAttr);
            XmlAttribute addr_bitAttr = doc.CreateAttribute("addr_bit");
            addr_bitAttr.Value = param.Value<string>("BitOffset");
            node.Attributes.Append(addr_bitAttr);
            XmlAttribute slotAttr = doc.CreateAttribute("slot");
            slotAttr.Value = param.Value<string>("OrderNumber");
            node.Attributes.Append(slotAttr);

            return node;
        }
    }
}
