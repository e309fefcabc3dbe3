/*
 * Turns VAR XML elements into JSON variable objects. name, mode and type are kept as strings under
 * Name, DataType and IOType. opc becomes a bool OPC, and addr_offset, addr_bit and slot are parsed
 * as ints into AddrOffset, BitOffset and OrderNumber. A missing attribute, or an empty one for the
 * parsed fields, leaves its key out. The list overload returns null instead of an empty array when
 * it has no nodes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Names = new string[] { "ModBusVariableXmlReader" }, Types = new Type[] { typeof(IModBusVariableXmlReader) })]
    public class ModBusVariableXmlReaderImpl : IModBusVariableXmlReader
    {
        // An empty node list gives null, not an empty JArray.
        public JArray ToView(XmlNodeList nodeList)
        {
            JArray groupJArray = new JArray();
            foreach (XmlNode node in nodeList)
            {
                JToken groupJToken = ToView(node);
                if (groupJToken != null)
                {
                    groupJArray.Add(groupJToken);
                }
            }
            if (groupJArray.Count > 0)
            {
                return groupJArray;
            }
            return null;
        }
        public JToken ToView(XmlNode param)
        {
            JToken groupJToken = new JObject();
            XmlAttribute nameAttr = param.Attributes["name"];
            if (nameAttr != null)
            {
                // name, mode and type are copied even when empty, unlike the parsed attributes
                // below.
                groupJToken["Name"] = nameAttr.Value;
            }
            XmlAttribute modeAttr = param.Attributes["mode"];
            if (modeAttr != null)
            {
                groupJToken["DataType"] = modeAttr.Value;
            }
            XmlAttribute typeAttr = param.Attributes["type"];
            if (typeAttr != null)
            {
                groupJToken["IOType"] = typeAttr.Value;
            }
            XmlAttribute opcAttr = param.Attributes["opc"];
            if (opcAttr != null)
            {
                string opc = opcAttr.Value;
                if (opc != null && opc.Length > 0)
                {
                    // Only the exact text "1" gives true. "0", "true" and "yes" all give false.
                    groupJToken["OPC"] = opc == "1";
                }
            }
            XmlAttribute addr_offsetAttr = param.Attributes["addr_offset"];
            if (addr_offsetAttr != null)
            {
                string addr_offset = addr_offsetAttr.Value;
                if (addr_offset != null && addr_offset.Length > 0)
                {
                    // int.Parse throws FormatException on non-numeric text. For example "7" gives
                    // 7.
                    groupJToken["AddrOffset"] = int.Parse(addr_offset);
                }
            }
            XmlAttribute addr_bitAttr = param.Attributes["addr_bit"];
            if (addr_bitAttr != null)
            {
                string addr_bit = addr_bitAttr.Value;
                if (addr_bit != null && addr_bit.Length > 0)
                {
                    // addr_bit is stored as BitOffset.
                    groupJToken["BitOffset"] = int.Parse(addr_bit);
                }
            }
            XmlAttribute slotAttr = param.Attributes["slot"];
            if (slotAttr != null)
            {
                string slot = slotAttr.Value;
                if (slot != null && slot.Length > 0)
                {
                    groupJToken["OrderNumber"] = int.Parse(slot);
                }
            }
            return groupJToken;
        }
    }
}
