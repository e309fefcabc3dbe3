/*
 * Turns channel XML elements into JSON objects, one per element: name, mode, type, filter and
 * limits are copied as text, opc becomes a flag and slot becomes a number.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Impl
{
    /// <summary>
    /// Reads the channel elements of a channel group: name, data type (mode), channel type, filter,
    /// limits, OPC and slot, the keys the channel services store.
    /// </summary>
    [AppService(Names = new string[] { "ChannelXmlReader" }, Types = new Type[] { typeof(IChannelXmlReader) })]
    public class ChannelXmlReaderImpl : IChannelXmlReader
    {
        public JArray ToView(XmlNodeList channelNodeList)
        {
            JArray channelJArray = new JArray();
            foreach (XmlNode channelNode in channelNodeList)
            {
                channelJArray.Add(ToView(channelNode));
            }
            return channelJArray;
        }

        public JToken ToView(XmlNode channelNode)
        {
            // Every node must be an element; a text or comment node in the list makes this cast
            // throw InvalidCastException.
            XmlElement node = (XmlElement)channelNode;
            JToken channel = new JObject();
            // GetAttribute gives an empty string for a missing attribute, so these fields are
            // never null, and the limits stay text.
            channel["Name"] = node.GetAttribute("name");
            channel["DataType"] = node.GetAttribute("mode");
            channel["ChannelType"] = node.GetAttribute("type");
            channel["WaveFilter"] = node.GetAttribute("filter");
            channel["LowerLimit"] = node.GetAttribute("lower");
            channel["UpperLimit"] = node.GetAttribute("upper");
            // Only the exact text 1 sets OPC; "true", "0" or a missing attribute give false.
            channel["OPC"] = node.GetAttribute("opc") == "1";
            // slot="3" gives 3; a missing, empty or non-numeric slot gives 0.
            channel["OrderNumber"] = int.TryParse(node.GetAttribute("slot"), out int slot) ? slot : 0;
            return channel;
        }
    }
}
