/*
 * Builds COM elements from JSON views for the same three contexts as the COM reader, and does the
 * reverse of its mapping. It writes type, mode, enable and slot on the COM element and adds an ARG
 * child with the serial settings. The nodes are created in the given document but left detached,
 * so the caller must insert them.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PelmeDor.P700.XML.Slave.ModBus.Impl
{
    [AppService(Names = new string[] { "LOCCOMXmlWriter", "ModBusSlaveCOMXmlWriter", "CI710COMXmlWriter" }, Types = new Type[] { typeof(ICOMXmlWriter), typeof(PelmeDor.P700.XML.LOC.ICOMXmlWriter), typeof(PelmeDor.P700.XML.Slave.CI710.ICOMXmlWriter) })]
    public class COMXmlWriterImpl : ICOMXmlWriter, PelmeDor.P700.XML.LOC.ICOMXmlWriter, PelmeDor.P700.XML.Slave.CI710.ICOMXmlWriter
    {
        // The single form never returns null, so each array item yields a node. An empty array
        // returns null instead of an empty list.
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            List<XmlNode> result = new List<XmlNode>();
            foreach (var item in param)
            {
                var node = ToNode(doc, parentNode, item);
                if (node != null)
                {
                    result.Add(node);
                }
            }

            if (result.Count > 0)
            {
                return result;
            }

            return null;
        }

        // PortType and PortTypeName go back to the type and mode attributes the reader took them
        // from.
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            XmlNode node = doc.CreateElement("COM");

            XmlAttribute attribute = doc.CreateAttribute("type");
            attribute.Value = param.Value<String>("PortType");
            node.Attributes.Append(attribute);

            attribute = doc.CreateAttribute("mode");
            attribute.Value = param.Value<String>("PortTypeName");
            node.Attributes.Append(attribute);

            Boolean enable = param.Value<Boolean>("Enable");
            attribute = doc.CreateAttribute("enable");
            // Writes "1" or "0", matching the reader's rule that only "1" means enabled.
            attribute.Value = enable ? "1" : "0";
            node.Attributes.Append(attribute);

            Int32 orderNumber = param.Value<Int32>("OrderNumber");
            attribute = doc.CreateAttribute("slot");
            // OrderNumber 2 is written as slot="2", which the reader parses back with int.Parse.
            attribute.Value = orderNumber.ToString();
            node.Attributes.Append(attribute);

            XmlNode argNode = doc.CreateElement("ARG");
            attribute = doc.CreateAttribute("speed");
            attribute.Value = param.Value<String>("BaudRate");
            argNode.Attributes.Append(attribute);
            attribute = doc.CreateAttribute("databits");
            attribute.Value = param.Value<String>("DataBit");
            argNode.Attributes.Append(attribute);
            attribute = doc.CreateAttribute("parity");
            attribute.Value = param.Value<String>("CheckBit");
            argNode.Attributes.Append(attribute);
            attribute = doc.CreateAttribute("stopbits");
            attribute.Value = param.Value<String>("StopBit");
            argNode.Attributes.Append(attribute);
            attribute = doc.CreateAttribute("timeout");
            // The reader stores Timeout as a number, and here it is fetched as a string to write
            // as attribute text.
            attribute.Value = param.Value<String>("Timeout");
            argNode.Attributes.Append(attribute);
            attribute = doc.CreateAttribute("port");
            // port goes on ARG, not on COM, because that is where the reader looks for Path.
            attribute.Value = param.Value<String>("Path");
            argNode.Attributes.Append(attribute);

            // ARG is appended only after all of its attributes are set, and it is the element's
            // only child.
            node.AppendChild(argNode);

            return node;
        }
    }
}
