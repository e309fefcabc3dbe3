/*
 * Turns GROUP XML elements into JSON group objects. The attributes fuc_code, addr, addr_in,
 * addr_out, count and slot become Code, AddrOffset, AddrIn, AddrOut, VariableCount and
 * OrderNumber. All but Code are parsed as int. A missing or empty attribute leaves its key out.
 * Child VAR elements go through the injected variable reader into VariableList. The list overload
 * returns null instead of an empty array when it has no nodes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Names = new string[] { "ModBusVariableGroupXmlReader" }, Types = new Type[] { typeof(IModBusVariableGroupXmlReader) })]
    public class ModBusVariableGroupXmlReaderImpl : IModBusVariableGroupXmlReader
    {
        [AppResource("ModBusVariableXmlReader")]
        public IModBusVariableXmlReader VariableService = null;
        // An empty node list gives null, not an empty JArray, so callers must check for null.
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
        // Always returns a new object, even when the node has none of the known attributes.
        public JToken ToView(XmlNode param)
        {
            JToken groupJToken = new JObject();
            XmlAttribute fuc_codeAttr = param.Attributes["fuc_code"];
            if (fuc_codeAttr != null)
            {
                // Code is kept as a string, unlike the other attributes.
                groupJToken["Code"] = fuc_codeAttr.Value;
            }
            XmlAttribute addrAttr = param.Attributes["addr"];
            if (addrAttr != null)
            {
                string addr = addrAttr.Value;
                if (addr != null && addr.Length > 0)
                {
                    // int.Parse throws FormatException on text such as "1A", and the whole read
                    // stops. For example "12" gives AddrOffset 12.
                    groupJToken["AddrOffset"] = int.Parse(addr);
                }
            }
            XmlAttribute addr_inAttr = param.Attributes["addr_in"];
            if (addr_inAttr != null)
            {
                string addr_in = addr_inAttr.Value;
                if (addr_in != null && addr_in.Length > 0)
                {
                    groupJToken["AddrIn"] = int.Parse(addr_in);
                }
            }
            XmlAttribute addr_outAttr = param.Attributes["addr_out"];
            if (addr_outAttr != null)
            {
                string addr_out = addr_outAttr.Value;
                if (addr_out != null && addr_out.Length > 0)
                {
                    groupJToken["AddrOut"] = int.Parse(addr_out);
                }
            }
            XmlAttribute countAttr = param.Attributes["count"];
            if (countAttr != null)
            {
                string count = countAttr.Value;
                if (count != null && count.Length > 0)
                {
                    // The count attribute is stored under VariableCount.
                    groupJToken["VariableCount"] = int.Parse(count);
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
            // SelectNodes("VAR") matches only direct children named VAR, not deeper ones.
            XmlNodeList varNodeList = param.SelectNodes("VAR");
            if (varNodeList != null && varNodeList.Count > 0)
            {
                // The count check above means the variable reader gets at least one node here.
                groupJToken["VariableList"] = VariableService.ToView(varNodeList);
            }
            return groupJToken;
        }
    }
}
