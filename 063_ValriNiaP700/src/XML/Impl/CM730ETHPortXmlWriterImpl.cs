/*
 * Builds Ethernet port XML elements named NET from JSON port objects; these are the same element
 * and attribute names the device reader looks for under ARG. The list overload converts each token
 * and returns null instead of an empty list. Elements are created detached, and the device writer
 * appends them to ARG.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ValriNia.P700.XML.Impl
{
    [AppServiceAttribute(Names = new string[] { "CM730ETHPortXmlWriter" }, Types = new Type[] { typeof(ICM730ETHPortXmlWriter) })]
    public class CM730ETHPortXmlWriterImpl : ICM730ETHPortXmlWriter
    {
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            // Keeps input order, so NET elements appear under ARG in array order.
            List<XmlNode> ports = new List<XmlNode>();
            foreach (JToken token in param)
            {
                XmlNode node = this.ToNode(doc, parentNode, token);
                if (node != null)
                {
                    ports.Add(node);
                }
            }
            // An empty array yields null; the device writer checks for null before appending.
            if (ports.Count > 0)
            {
                return ports;
            }
            return null;
        }
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            // Each attribute below is appended even when its JSON key is missing.
            XmlNode ethNode = doc.CreateElement("NET");
            //字段：PortTypeName
            XmlAttribute modeAttribute = doc.CreateAttribute("mode");
            modeAttribute.Value = param.Value<string>("PortTypeName");
            ethNode.Attributes.Append(modeAttribute);
            //字段：Path
            XmlAttribute portAttribute = doc.CreateAttribute("port");
            portAttribute.Value = param.Value<string>("Path");
            ethNode.Attributes.Append(portAttribute);
            //字段：OrderNumber
            XmlAttribute slotAttribute = doc.CreateAttribute("slot");
            // OrderNumber may be numeric in the view; Value<string> writes 3 as "3".
            slotAttribute.Value = param.Value<string>("OrderNumber");
            ethNode.Attributes.Append(slotAttribute);
            //字段：IPAddress
            XmlAttribute ipAttribute = doc.CreateAttribute("ipaddr");
            ipAttribute.Value = param.Value<string>("IPAddress");
            ethNode.Attributes.Append(ipAttribute);
            //字段：SubnetMask
            XmlAttribute netmaskAttribute = doc.CreateAttribute("netmask");
            netmaskAttribute.Value = param.Value<string>("SubnetMask");
            ethNode.Attributes.Append(netmaskAttribute);
            //字段：Gateway
            XmlAttribute gatewayAttribute = doc.CreateAttribute("gateway");
            gatewayAttribute.Value = param.Value<string>("Gateway");
            ethNode.Attributes.Append(gatewayAttribute);
            //字段：MACAddress
            XmlAttribute macAttribute = doc.CreateAttribute("macaddr");
            macAttribute.Value = param.Value<string>("MACAddress");
            ethNode.Attributes.Append(macAttribute);

            // Attribute order follows the appends: mode, port, slot, ipaddr, netmask, gateway,
            // macaddr.
            return ethNode;
        }
    }
}
