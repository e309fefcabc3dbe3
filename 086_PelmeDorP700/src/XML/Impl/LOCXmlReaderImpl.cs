using System;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Impl
{
    /// <summary>
    /// Reads a LOC element of a catalogue file or truboot.xml (type, name, interface, id, slot and
    /// its channel groups) into the local IO JSON the LOC services store.
    /// </summary>
    [AppService(Names = new string[] { "LOCXmlReader" }, Types = new Type[] { typeof(ILOCXmlReader) })]
    public class LOCXmlReaderImpl : ILOCXmlReader
    {
        [AppResource("ChannelGroupXmlReader")]
        public IChannelGroupXmlReader ModuleXmlReader;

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
            XmlNodeList moduleNodeList = node.SelectNodes("*[@id]");
            if (moduleNodeList.Count > 0)
            {
                loc["ModuleList"] = ModuleXmlReader.ToView(moduleNodeList);
            }
            return loc;
        }
    }
}
