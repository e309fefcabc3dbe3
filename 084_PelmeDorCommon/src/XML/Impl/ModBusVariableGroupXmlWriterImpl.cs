/*
 * Builds GROUP XML elements from JSON group objects, the reverse of the group reader. Code,
 * AddrOffset, AddrIn, AddrOut and OrderNumber are written to fuc_code, addr, addr_in, addr_out and
 * slot on every element. count is written only when a non-empty Count key is present. VariableList
 * entries become child VAR elements through the injected variable writer. Neither overload
 * attaches its result to parentNode; the caller must append the returned nodes.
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
    [AppService(Names = new string[] { "ModBusVariableGroupXmlWriter" }, Types = new Type[] { typeof(IModBusVariableGroupXmlWriter) })]
    public class ModBusVariableGroupXmlWriterImpl : IModBusVariableGroupXmlWriter
    {
        [AppResource("ModBusVariableXmlWriter")]
        public IModBusVariableXmlWriter VariableService = null;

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
            // The element is created by doc, so it can be appended into that document's tree.
            XmlNode node = doc.CreateElement("GROUP");
            XmlAttribute fuc_codeAttr = doc.CreateAttribute("fuc_code");
            fuc_codeAttr.Value = param.Value<string>("Code");
            node.Attributes.Append(fuc_codeAttr);
            XmlAttribute addrAttr = doc.CreateAttribute("addr");
            // Value<string> turns a stored int into text, so AddrOffset 12 becomes "12".
            addrAttr.Value = param.Value<string>("AddrOffset");
            node.Attributes.Append(addrAttr);
            XmlAttribute addr_inAttr = doc.CreateAttribute("addr_in");
            addr_inAttr.Value = param.Value<string>("AddrIn");
            node.Attributes.Append(addr_inAttr);
            XmlAttribute addr_outAttr = doc.CreateAttribute("addr_out");
            addr_outAttr.Value = param.Value<string>("AddrOut");
            node.Attributes.Append(addr_outAttr);
            // count is the only optional attribute. It is read from the Count key.
            string count = param.Value<string>("Count");
            if (count != null && count.Length > 0)
            {
                XmlAttribute countAttr = doc.CreateAttribute("count");
                countAttr.Value = count;
                node.Attributes.Append(countAttr);
            }
            XmlAttribute slotAttr = doc.CreateAttribute("slot");
            slotAttr.Value = param.Value<string>("OrderNumber");
            node.Attributes.Append(slotAttr);
            JArray variableJArray = param["VariableList"] as JArray;
            if (variableJArray != null && variableJArray.Count > 0)
            {
                // The new GROUP element is passed as parent, but the returned VAR nodes are still
                // appended here.
                List<XmlNode> variableNodeList = VariableService.ToNode(doc, node, variableJArray);
                if (variableNodeList != null && variableNodeList.Count > 0)
                {
                    foreach (XmlNode variableNode in variableNodeList)
                    {
                        node.AppendChild(variableNode);
                    }
                }
            }
            return node;
        }
    }
}
