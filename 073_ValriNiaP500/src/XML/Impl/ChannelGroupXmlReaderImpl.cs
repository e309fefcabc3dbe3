using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// 扩展模块（通道组）节点读取对象: a MODULE node (id, type, name, category, DO/DI/AO/AI counts) with
    /// its channel nodes (slot, type), as the add-in reads them from the device's IO file; a catalogue file's
    /// root element (064 Hardware/P500/IO/*.xml) has no category attribute: its name is the category, as 065 reads it.
    /// </summary>
    [AppService(Name = "ChannelGroupXmlReader", Type = typeof(IChannelGroupXmlReader))]
    public class ChannelGroupXmlReaderImpl : IChannelGroupXmlReader
    {
        public JArray ToView(XmlNodeList param)
        {
            JArray moduleJArray = new JArray();
            foreach (XmlNode moduleNode in param)
            {
                moduleJArray.Add(ToView(moduleNode));
            }
            return moduleJArray;
        }

        public JToken ToView(XmlNode param)
        {
            JToken moduleJToken = new JObject();
            moduleJToken["OrderNumber"] = param.Attributes["id"]?.Value;
            moduleJToken["ModuleType"] = param.Attributes["type"]?.Value;
            moduleJToken["ModuleTypeName"] = param.Attributes["name"]?.Value;
            moduleJToken["Category"] = param.Attributes["category"]?.Value ?? param.Name;
            moduleJToken["DOCount"] = param.Attributes["DO"]?.Value ?? "0";
            moduleJToken["DICount"] = param.Attributes["DI"]?.Value ?? "0";
            moduleJToken["AOCount"] = param.Attributes["AO"]?.Value ?? "0";
            moduleJToken["AICount"] = param.Attributes["AI"]?.Value ?? "0";
            JArray channelJArray = new JArray();
            foreach (XmlNode channelNode in param.SelectNodes("channel"))
            {
                JToken channelJToken = new JObject();
                channelJToken["OrderNumber"] = channelNode.Attributes["slot"]?.Value;
                channelJToken["ChannelType"] = channelNode.Attributes["type"]?.Value;
                channelJArray.Add(channelJToken);
            }
            moduleJToken["ChannelList"] = channelJArray;
            return moduleJToken;
        }
    }
}
