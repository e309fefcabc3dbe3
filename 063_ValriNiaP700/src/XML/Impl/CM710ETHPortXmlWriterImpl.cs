/*
 * Builds one XML element for each Ethernet-port JSON object by copying the port's properties into
 * attributes. The list overload collects these elements and returns null when none were built. The
 * elements are created in doc but not appended anywhere, so the caller must attach them.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;

namespace ValriNia.P700.XML.Impl
{
    [AppService(Names = new string[] { "CM710ETHPortXmlWriter" }, 
        Types = new Type[] { typeof(ICM710ETHPortXmlWriter) })]
    public class CM710ETHPortXmlWriterImpl : ICM710ETHPortXmlWriter
    {
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            List<XmlNode> list = new List<XmlNode>();

            foreach (JToken item in param)
            {
                XmlNode node = ToNode(doc, parentNode, item);
                if (node != null)
                {
                    list.Add(node);
                }
            }

            // An empty param array yields null rather than an empty list, so callers must check
            // for null as well as an empty list.
            if (list.Count > 0)
            {
                return list;
            }

            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            // Each port becomes an element named ARG, and PortTypeName goes into its name
            // attribute. Every attribute is created whether or not the matching JSON property
            // exists.
            XmlNode ethNode = doc.CreateElement("ARG");

            XmlAttribute name = doc.CreateAttribute("name");
            name.Value = param.Value<string>("PortTypeName");
            ethNode.Attributes.Append(name);
            XmlAttribute port = doc.CreateAttribute("port");
            port.Value = param.Value<string>("Path");
            ethNode.Attributes.Append(port);
            XmlAttribute slot = doc.CreateAttribute("slot");
            // OrderNumber is read as a string, so a number stored by the reader is written back in
            // text form; for example, 2 becomes "2".
            slot.Value = param.Value<string>("OrderNumber");
            ethNode.Attributes.Append(slot);
            XmlAttribute ipaddr = doc.CreateAttribute("ipaddr");
            ipaddr.Value = param.Value<string>("IPAddress");
            ethNode.Attributes.Append(ipaddr);
            XmlAttribute netmask = doc.CreateAttribute("netmask");
            netmask.Value = param.Value<string>("SubnetMask");
            ethNode.Attributes.Append(netmask);
            XmlAttribute gateway = doc.CreateAttribute("gateway");
            gateway.Value = param.Value<string>("Gateway");
            ethNode.Attributes.Append(gateway);
            XmlAttribute macaddr = doc.CreateAttribute("macaddr");
            macaddr.Value = param.Value<string>("MACAddress");
            ethNode.Attributes.Append(macaddr);

            return ethNode;
        }
    }
}
