/*
 * Builds ETH elements from JSON views for five contexts, including CM720. It therefore writes the
 * attributes that both ETH readers expect: name, port, addr, enable and slot. The created nodes
 * are not attached to any parent, so the caller places them.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PelmeDor.P700.XML.Slave.ModBus.Impl
{
    [AppService(Names = new string[] { "LOCETHXmlWriter", "ModBusSlaveETHXmlWriter", "CI710ETHXmlWriter", "CM710ETHXmlWriter", "CM720ETHXmlWriter" }, Types = new Type[] { typeof(IETHXmlWriter), typeof(PelmeDor.P700.XML.LOC.IETHXmlWriter), typeof(PelmeDor.P700.XML.Slave.CI710.IETHXmlWriter), typeof(PelmeDor.P700.XML.Slave.CM710.IETHXmlWriter), typeof(PelmeDor.P700.XML.Slave.CM720.IETHXmlWriter) })]
    public class ETHXmlWriterImpl : IETHXmlWriter, PelmeDor.P700.XML.LOC.IETHXmlWriter, PelmeDor.P700.XML.Slave.CI710.IETHXmlWriter, PelmeDor.P700.XML.Slave.CM710.IETHXmlWriter, PelmeDor.P700.XML.Slave.CM720.IETHXmlWriter
    {
        // The single form never returns null, so every array item becomes a node. An empty array
        // returns null instead of an empty list.
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            List<XmlNode> result = new List<XmlNode>();
            foreach(var item in param)
            {
                var node = ToNode(doc, parentNode, item);
                if(node != null)
                {
                    result.Add(node);
                }
            }

            if(result.Count > 0)
            {
                return result;
            }

            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            XmlNode node = doc.CreateElement("ETH");

            XmlAttribute attribute = doc.CreateAttribute("name");
            attribute.Value = param.Value<String>("Name");
            node.Attributes.Append(attribute);

            attribute = doc.CreateAttribute("port");
            // Path is written as the port attribute, the same attribute the readers map back to
            // Path.
            attribute.Value = param.Value<String>("Path");
            node.Attributes.Append(attribute);

            attribute = doc.CreateAttribute("addr");
            attribute.Value = param.Value<String>("IPAddress");
            node.Attributes.Append(attribute);

            Boolean enable = param.Value<Boolean>("Enable");
            attribute = doc.CreateAttribute("enable");
            // Writes "1" or "0", because the readers treat only "1" as enabled.
            attribute.Value = enable ? "1" : "0";
            node.Attributes.Append(attribute);

            Int32 orderNumber = param.Value<Int32>("OrderNumber");
            attribute = doc.CreateAttribute("slot");
            // OrderNumber 5 becomes slot="5", which the readers turn back into 5 with int.Parse.
            attribute.Value = orderNumber.ToString();
            node.Attributes.Append(attribute);

            return node;
        }
    }
}
