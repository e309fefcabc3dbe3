/*
 * Builds Ethernet port XML elements from JSON port objects. The list overload sends each token
 * through the single-token overload and returns null instead of an empty list. Each element is
 * created by the document but not attached to it or to parentNode, so the caller decides where to
 * append it.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ValriNia.P700.XML.Impl
{
    [AppServiceAttribute(Names = new string[] { "CM720ETHPortXmlWriter" }, Types = new Type[] { typeof(ICM720ETHPortXmlWriter) })]
    public class CM720ETHPortXmlWriterImpl : ICM720ETHPortXmlWriter
    {
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            // Collects the detached nodes in input order; the caller appends them in this same
            // order.
            List<XmlNode> ports = new List<XmlNode>();
            foreach (JToken token in param)
            {
                XmlNode node = this.ToNode(doc, parentNode, token);
                if (node != null)
                {
                    ports.Add(node);
                }
            }
            // An empty input array yields null rather than an empty list.
            if (ports.Count > 0)
            {
                return ports;
            }
            return null;
        }
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            // The element is named ARG here. Every attribute below is appended whether or not its
            // JSON key exists.
            XmlNode ethNode = doc.CreateElement("ARG");
            //字段：PortTypeName
            XmlAttribute modeAttribute = doc.CreateAttribute("name");
            modeAttribute.Value = param.Value<string>("PortTypeName");
            ethNode.Attributes.Append(modeAttribute);
            //字段：Path
            XmlAttribute portAttribute = doc.CreateAttribute("port");
            portAttribute.Value = param.Value<string>("Path");
            ethNode.Attributes.Append(portAttribute);
            //字段：OrderNumber
            XmlAttribute slotAttribute = doc.CreateAttribute("slot");
            // Value<string> converts a numeric JSON value, so an OrderNumber of 3 is written as
            // "3".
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

            // Attributes appear in the order they were appended: name, port, slot, ipaddr,
            // netmask, gateway, macaddr.
            return ethNode;
        }
    }
}
