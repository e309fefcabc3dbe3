using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.CPU.Impl
{
    /// <summary>
    /// Reads the CPU's COM elements of a catalogue file or truboot.xml (name, type, mode, path,
    /// enable, slot, and the ARG child's line settings) into the port JSON the CPU services store.
    /// </summary>
    [AppService(Names = new string[] { "COMPortXmlReader" }, Types = new Type[] { typeof(ICOMPortXmlReader) })]
    public class COMPortXmlReaderImpl : ICOMPortXmlReader
    {
        public JArray ToView(XmlNodeList param)
        {
            JArray ports = new JArray();
            foreach (XmlNode portNode in param)
            {
                ports.Add(ToView(portNode));
            }
            return ports;
        }

        public JToken ToView(XmlNode portNode)
        {
            XmlElement node = (XmlElement)portNode;
            JToken port = new JObject();
            port["Name"] = node.GetAttribute("name");
            port["PortType"] = node.GetAttribute("type");
            port["PortTypeName"] = node.GetAttribute("mode");
            port["Path"] = node.GetAttribute("path");
            port["Enable"] = node.GetAttribute("enable") == "1";
            port["OrderNumber"] = int.TryParse(node.GetAttribute("slot"), out int slot) ? slot : 0;
            if (node.SelectSingleNode("ARG") is XmlElement arg)
            {
                port["BaudRate"] = arg.GetAttribute("speed");
                port["DataBit"] = arg.GetAttribute("databits");
                port["CheckBit"] = arg.GetAttribute("parity");
                port["StopBit"] = arg.GetAttribute("stopbits");
                port["Timeout"] = arg.GetAttribute("timeout");
            }
            return port;
        }
    }
}
