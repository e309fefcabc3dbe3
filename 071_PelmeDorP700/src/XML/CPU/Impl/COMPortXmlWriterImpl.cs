using System;
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.CPU.Impl
{
    /// <summary>
    /// Writes the CPU's serial ports as COM elements, with the attributes the COM port reader takes
    /// back (port, mode, enable, slot, speed, databits, parity, stopbits, timeout).
    /// </summary>
    [AppService(Names = new string[] { "COMPortXmlWriter" }, Types = new Type[] { typeof(ICOMPortXmlWriter) })]
    public class COMPortXmlWriterImpl : ICOMPortXmlWriter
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
            XmlElement node = doc.CreateElement("COM");
            node.SetAttribute("port", portJToken.Value<string>("Path"));
            node.SetAttribute("mode", portJToken.Value<string>("PortTypeName"));
            node.SetAttribute("enable", portJToken.Value<bool>("Enable") ? "1" : "0");
            node.SetAttribute("slot", portJToken.Value<int>("OrderNumber").ToString());
            node.SetAttribute("speed", portJToken.Value<string>("BaudRate"));
            node.SetAttribute("databits", portJToken.Value<string>("DataBit"));
            node.SetAttribute("parity", portJToken.Value<string>("CheckBit"));
            node.SetAttribute("stopbits", portJToken.Value<string>("StopBit"));
            node.SetAttribute("timeout", portJToken.Value<string>("Timeout"));
            return node;
        }
    }
}
