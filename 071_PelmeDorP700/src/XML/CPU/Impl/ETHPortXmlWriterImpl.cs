/*
 * Turns Ethernet port JSON objects into ETH elements, for one port or an array. They get the same
 * name, type, mode, path, enable and slot mapping as the COM writer, plus ipaddr and no ARG child.
 * The returned nodes are not attached to parentNode.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.CPU.Impl
{
    /// <summary>
    /// Writes the CPU's Ethernet ports as ETH elements, with the attributes the ETH port reader
    /// takes back (name, type, mode, path, ipaddr, enable, slot).
    /// </summary>
    [AppService(Names = new string[] { "ETHPortXmlWriter" }, Types = new Type[] { typeof(IETHPortXmlWriter) })]
    public class ETHPortXmlWriterImpl : IETHPortXmlWriter
    {
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            List<XmlNode> nodes = new List<XmlNode>();
            foreach (JToken portJToken in param ?? new JArray())
            {
                nodes.Add(ToNode(doc, parentNode, portJToken));
            }
            return nodes;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken)
        {
            XmlElement node = doc.CreateElement("ETH");
            node.SetAttribute("name", portJToken.Value<string>("Name"));
            node.SetAttribute("type", portJToken.Value<string>("PortType"));
            node.SetAttribute("mode", portJToken.Value<string>("PortTypeName"));
            node.SetAttribute("path", portJToken.Value<string>("Path"));
            // IPAddress is copied as given, with no format check.
            node.SetAttribute("ipaddr", portJToken.Value<string>("IPAddress"));
            // Enable becomes 1 or 0, with a missing value meaning 0; the slot is OrderNumber as
            // text, also 0 when missing.
            node.SetAttribute("enable", portJToken.Value<bool>("Enable") ? "1" : "0");
            node.SetAttribute("slot", portJToken.Value<int>("OrderNumber").ToString());
            return node;
        }
    }
}
