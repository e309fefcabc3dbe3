/*
 * Turns JSON port views into COM XML elements: the array overload converts each item with the
 * single-item overload and collects the results. Each element carries type, mode, path, enable and
 * slot attributes, plus an ARG child holding the serial settings. Elements are created on the
 * given document but never appended to parentNode, so the caller must attach them.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.XML.Impl
{
    [AppService(Name = "COMPortXmlWriter", Type = typeof(ICOMPortXmlWriter))]
    public class COMPortXmlWriterImpl : ICOMPortXmlWriter
    {
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            var res = new List<XmlNode>();
            foreach (var item in param)
            {
                var entry = ToNode(doc, parentNode, item);
                if (entry != null)
                {
                    res.Add(entry);
                }
            }
            // An empty input array yields null rather than an empty list, so callers must check
            // for null.
            if (res.Count > 0)
            {
                return res;
            }
            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            XmlNode node = doc.CreateElement("COM");
            XmlAttribute type = doc.CreateAttribute("type");
            type.Value = param.Value<string>("PortType");
            node.Attributes.Append(type);
            XmlAttribute mode = doc.CreateAttribute("mode");
            mode.Value = param.Value<string>("PortTypeName");
            node.Attributes.Append(mode);
            XmlAttribute path = doc.CreateAttribute("path");
            path.Value = param.Value<string>("Path");
            node.Attributes.Append(path);
            bool enable = param.Value<bool>("Enable");
            XmlAttribute slot = doc.CreateAttribute("enable");
            // Enable is stored as a flag string, for example true becomes "1".
            slot.Value = enable ? "1" : "0";
            node.Attributes.Append(slot);
            XmlAttribute slotXmlAttribute = doc.CreateAttribute("slot");
            // OrderNumber is written as the slot attribute; a numeric value such as 3 becomes the
            // string "3".
            slotXmlAttribute.Value = param.Value<string>("OrderNumber");
            node.Attributes.Append(slotXmlAttribute);
            // The serial settings go into a nested ARG element: BaudRate as speed, DataBit as
            // databits, CheckBit as parity and StopBit as stopbits.
            XmlNode argNode = doc.CreateElement("ARG");
            XmlAttribute speed = doc.CreateAttribute("speed");
            speed.Value = param.Value<string>("BaudRate");
            argNode.Attributes.Append(speed);
            XmlAttribute databits = doc.CreateAttribute("databits");
            databits.Value = param.Value<string>("DataBit");
            argNode.Attributes.Append(databits);
            XmlAttribute parity = doc.CreateAttribute("parity");
            parity.Value = param.Value<string>("CheckBit");
            argNode.Attributes.Append(parity);
            XmlAttribute stopbits = doc.CreateAttribute("stopbits");
            stopbits.Value = param.Value<string>("StopBit");
            argNode.Attributes.Append(stopbits);
            node.AppendChild(argNode);
            return node;
        }
    }
}
