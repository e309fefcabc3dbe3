using System;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Impl
{
    /// <summary>
    /// Reads a LOC element of a catalogue file or truboot.xml (type, name, interface, id, slot, its
    /// ports and channel groups) into the local IO JSON the LOC services store.
    /// </summary>
    [AppService(Names = new string[] { "LOCXmlReader" }, Types = new Type[] { typeof(ILOCXmlReader) })]
    public class LOCXmlReaderImpl : ILOCXmlReader
    {
        [AppResource("ChannelGroupXmlReader")]
        public IChannelGroupXmlReader ModuleXmlReader;

        [AppResource("LOCETHXmlReader")]
        public PelmeDor.P700.XML.LOC.IETHXmlReader ETHXmlReader;

        [AppResource("LOCCOMXmlReader")]
        public PelmeDor.P700.XML.LOC.ICOMXmlReader COMXmlReader;

        public JToken ToView(XmlNode iocNode)
        {
            XmlElement node = (XmlElement)iocNode;
            JToken loc = new JObject();
            loc["Name"] = node.GetAttribute("name");
            loc["LOCType"] = node.GetAttribute("type");
            loc["LOCTypeName"] = node.GetAttribute("name");
            loc["Protocol"] = node.GetAttribute("interface");
            loc["PositionName"] = node.GetAttribute("id");
            loc["OrderNumber"] = int.TryParse(node.GetAttribute("slot"), out int slot) ? slot : 0;
            // The station's own ports: AddIOC stores both lists, an empty one when the node has none.
            loc["ETHList"] = ETHXmlReader.ToView(node.SelectNodes("ETH")) ?? new JArray();
            loc["COMList"] = COMXmlReader.ToView(node.SelectNodes("COM")) ?? new JArray();
            XmlNodeList moduleNodeList = node.SelectNodes("*[@id]");
            if (moduleNodeList.Count > 0)
            {
                loc["ModuleList"] = ModuleXmlReader.ToView(moduleNodeList);
            }
            return loc;
        }
    }
}
