/*
 * Turns serial port JSON objects into COM elements, for one port or an array of ports, each with
 * an ARG child that holds the line settings. Neither overload attaches anything to parentNode, so
 * the caller must append the returned nodes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.CPU.Impl
{
    /// <summary>
    /// Writes the CPU's serial ports as COM elements, with the attributes the COM port reader takes
    /// back (name, type, mode, path, enable, slot, and an ARG child with the line settings).
    /// </summary>
    [AppService(Names = new string[] { "COMPortXmlWriter" }, Types = new Type[] { typeof(ICOMPortXmlWriter) })]
    public class COMPortXmlWriterImpl : ICOMPortXmlWriter
    {
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            List<XmlNode> nodes = new List<XmlNode>();
            // A null array gives an empty list, and each port becomes exactly one node in the same
            // order.
            foreach (JToken portJToken in param ?? new JArray())
            {
                nodes.Add(ToNode(doc, parentNode, portJToken));
            }
            return nodes;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken)
        {
            XmlElement node = doc.CreateElement("COM");
            node.SetAttribute("name", portJToken.Value<string>("Name"));
            node.SetAttribute("type", portJToken.Value<string>("PortType"));
            node.SetAttribute("mode", portJToken.Value<string>("PortTypeName"));
            node.SetAttribute("path", portJToken.Value<string>("Path"));
            // Enable is written as 1 or 0, and a missing Enable writes 0. The slot is the integer
            // OrderNumber as text, so 2 becomes "2", and a missing one writes 0.
            node.SetAttribute("enable", portJToken.Value<bool>("Enable") ? "1" : "0");
            node.SetAttribute("slot", portJToken.Value<int>("OrderNumber").ToString());
            XmlElement arg = doc.CreateElement("ARG");
            // The line settings keep their JSON string form but change names: BaudRate becomes
            // speed, DataBit becomes databits, CheckBit becomes parity and StopBit becomes
            // stopbits.
            arg.SetAttribute("speed", portJToken.Value<string>("BaudRate"));
            arg.SetAttribute("databits", portJToken.Value<string>("DataBit"));
            arg.SetAttribute("parity", portJToken.Value<string>("CheckBit"));
            arg.SetAttribute("stopbits", portJToken.Value<string>("StopBit"));
            arg.SetAttribute("timeout", portJToken.Value<string>("Timeout"));
            node.AppendChild(arg);
            return node;
        }
    }
}
