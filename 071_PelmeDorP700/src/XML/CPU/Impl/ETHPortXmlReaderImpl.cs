using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.CPU.Impl
{
    /// <summary>
    /// Reads the CPU's ETH elements of a catalogue file or truboot.xml (name, type, mode, path,
    /// ipaddr, enable, slot) into the port JSON the CPU services store.
    /// </summary>
    [AppService(Names = new string[] { "ETHPortXmlReader" }, Types = new Type[] { typeof(IETHPortXmlReader) })]
    public class ETHPortXmlReaderImpl : IETHPortXmlReader
    {
        public JArray ToView(XmlNodeList ethNodeList)
        {
            JArray ports = new JArray();
            foreach (XmlNode ethNode in ethNodeList)
            {
                ports.Add(ToView(ethNode));
            }
            return ports;
        }

        public JToken ToView(XmlNode ethNode)
        {
            XmlElement node = (XmlElement)ethNode;
            JToken port = new JObject();
            port["Name"] = node.GetAttribute("name");
            port["PortType"] = node.GetAttribute("type");
            port["PortTypeName"] = node.GetAttribute("mode");
            port["Path"] = node.GetAttribute("path");
            port["IPAddress"] = node.GetAttribute("ipaddr");
            port["Enable"] = node.GetAttribute("enable") == "1";
            port["OrderNumber"] = int.TryParse(node.GetAttribute("slot"), out int slot) ? slot : 0;
            return port;
        }
    }
}
