/*
 * Turns JSON port views back into ETH XML elements, the reverse of the ETH reader. The array
 * overload maps each item through the single-item overload, and each element gets type, mode,
 * name, path, enable and slot attributes. Elements are only created on the document and returned;
 * parentNode is not used, so the caller appends them.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.XML.Impl
{
    [AppService(Name = "ETHPortXmlWriter", Type = typeof(IETHPortXmlWriter))]
    public class ETHPortXmlWriterImpl : IETHPortXmlWriter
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
            // An empty array yields null, matching the reader's convention for an empty node list.
            if (res.Count > 0)
            {
                return res;
            }
            return null;
        }

        /// <summary>
        /// Unlike the COM writer, no ARG child is written; the Name field of the view is written
        /// back as the name attribute.
        /// </summary>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            XmlNode node = doc.CreateElement("ETH");
            XmlAttribute type = doc.CreateAttribute("type");
            type.Value = param.Value<string>("PortType");
            node.Attributes.Append(type);
            XmlAttribute mode = doc.CreateAttribute("mode");
            mode.Value = param.Value<string>("PortTypeName");
            node.Attributes.Append(mode);
            XmlAttribute name = doc.CreateAttribute("name");
            name.Value = param.Value<string>("Name");
            node.Attributes.Append(name);
            XmlAttribute path = doc.CreateAttribute("path");
            path.Value = param.Value<string>("Path");
            node.Attributes.Append(path);
            bool enable = param.Value<bool>("Enable");
            XmlAttribute slot = doc.CreateAttribute("enable");
            // Enable round-trips with the reader: true is written as "1", which the reader maps
            // back to true.
            slot.Value = enable ? "1" : "0";
            node.Attributes.Append(slot);
            XmlAttribute slotXmlAttribute = doc.CreateAttribute("slot");
            // An OrderNumber such as 2 is written as slot "2", which the reader parses back to an
            // int.
            slotXmlAttribute.Value = param.Value<string>("OrderNumber");
            node.Attributes.Append(slotXmlAttribute);
            return node;
        }

    }
}
