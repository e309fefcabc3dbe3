/*
 * Builds serial port XML elements named COM from JSON port objects, reversing the serial reader's
 * attribute mapping. The list overload converts each token through the single-token overload and
 * returns null for an empty array. Created elements belong to the document but are not appended
 * anywhere; the caller attaches them.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ValriNia.P700.XML.Impl
{
    [AppServiceAttribute(Names = new string[] { "CM730COMPortXmlWriter" }, Types = new Type[] { typeof(ICM730COMPortXmlWriter) })]
    public class CM730COMPortXmlWriterImpl : ICM730COMPortXmlWriter
    {
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            List<XmlNode> ports = new List<XmlNode>();
            foreach (JToken token in param)
            {
                XmlNode node = this.ToNode(doc, parentNode, token);
                if (node != null)
                {
                    ports.Add(node);
                }
            }
            // Null rather than an empty list when the array has no tokens.
            if (ports.Count > 0)
            {
                return ports;
            }
            return null;
        }
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {

            // Attributes are appended in a fixed order: mode, port, enable, slot, speed, databits,
            // parity, stopbits, timeout.
            XmlNode comNode = doc.CreateElement("COM");
            //字段：PortTypeName
            XmlAttribute modeAttribute = doc.CreateAttribute("mode");
            modeAttribute.Value = param.Value<string>("PortTypeName");
            comNode.Attributes.Append(modeAttribute);
            //字段：Path
            XmlAttribute portAttribute = doc.CreateAttribute("port");
            portAttribute.Value = param.Value<string>("Path");
            comNode.Attributes.Append(portAttribute);
            // The boolean Enable is encoded as "1" or "0", matching the reader, which treats only
            // "1" as true.
            bool enable = param.Value<bool>("Enable");
            XmlAttribute enableAttrbiute = doc.CreateAttribute("enable");
            enableAttrbiute.Value = enable ? "1" : "0";
            comNode.Attributes.Append(enableAttrbiute);
            //字段：OrderNumber
            XmlAttribute slotAttribute = doc.CreateAttribute("slot");
            // A numeric OrderNumber such as 2 is converted to the text "2" by Value<string>.
            slotAttribute.Value = param.Value<string>("OrderNumber");
            comNode.Attributes.Append(slotAttribute);
            //字段：BaudRate
            XmlAttribute baudRateAttribute = doc.CreateAttribute("speed");
            // Empty strings, which the reader produces for stored zeros, are written back as empty
            // attributes, not as "0".
            baudRateAttribute.Value = param.Value<string>("BaudRate");
            comNode.Attributes.Append(baudRateAttribute);
            //字段：DataBit
            XmlAttribute dataBitAttribute = doc.CreateAttribute("databits");
            dataBitAttribute.Value = param.Value<string>("DataBit");
            comNode.Attributes.Append(dataBitAttribute);
            //字段：CheckBit
            XmlAttribute checkBitAttribute = doc.CreateAttribute("parity");
            checkBitAttribute.Value = param.Value<string>("CheckBit");
            comNode.Attributes.Append(checkBitAttribute);
            //字段：StopBit
            XmlAttribute stopBitAttribute = doc.CreateAttribute("stopbits");
            stopBitAttribute.Value = param.Value<string>("StopBit");
            comNode.Attributes.Append(stopBitAttribute);
            XmlAttribute timeoutAttribute = doc.CreateAttribute("timeout");
            // Timeout is copied as text in the same way, so an empty view value gives an empty
            // timeout attribute.
            timeoutAttribute.Value = param.Value<string>("Timeout");
            comNode.Attributes.Append(timeoutAttribute);
            return comNode;
        }
    }
}
