/*
 * Converts module elements of an XML description into JSON view objects. It copies known
 * attributes onto fixed property names and attaches the element's channel children, as converted
 * by the injected channel reader. The list overload maps each node through the single-node
 * overload and returns null instead of an empty array.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(
        Names = new string[] { "RemoteChannelGroupXmlReader" },
        Types = new Type[] { typeof(IChannelGroupXmlReader) }
    )]
    public class ChannelGroupXmlReaderImpl : IChannelGroupXmlReader
    {
        // Resolved by the name RemoteChannelXmlReader, which the channel reader registers under.
        // It turns each module's channel children into the ChannelList array.
        [AppResource("RemoteChannelXmlReader")]
        public IChannelXmlReader ChannelXmlReader;

        public JArray ToView(XmlNodeList moduleNodeList)
        {
            JArray listJArray = new JArray();

            foreach (XmlNode moduleNode in moduleNodeList)
            {
                JToken itemJToken = ToView(moduleNode);
                if (itemJToken != null)
                {
                    listJArray.Add(itemJToken);
                }
            }
            // An empty result yields null, so callers test for null rather than for a zero count.
            if (listJArray.Count > 0)
            {
                return listJArray;
            }
            return null;
        }

        public JToken ToView(XmlNode moduleNode)
        {
            JToken itemJToken = new JObject();
            // The element's own name is kept as Category, because the LOC reader passes in child
            // elements of any name that carry an id.
            itemJToken["Category"] = moduleNode.Name;

            {
                XmlAttribute attr = moduleNode.Attributes["type"];
                if (attr != null)
                {
                    itemJToken["ModuleType"] = attr.Value;
                }
            }
            {
                XmlAttribute attr = moduleNode.Attributes["name"];
                if (attr != null)
                {
                    itemJToken["ModuleTypeName"] = attr.Value;
                }
            }
            {
                // 此属性为buscore所用
                XmlAttribute attr = moduleNode.Attributes["id"];
                if (attr != null)
                {
                    itemJToken["PositionName"] = attr.Value;
                }
            }
            {
                // 此属性为控制器所用
                XmlAttribute attr = moduleNode.Attributes["slot"];
                if (attr != null)
                {
                    String slotString = attr.Value;
                    if (slotString != null && slotString.Length > 0)
                    {
                        // int.Parse throws FormatException on non-integer text, which ends the
                        // whole conversion; an empty slot attribute is skipped instead. For
                        // slot="3", OrderNumber becomes the number 3.
                        itemJToken["OrderNumber"] = int.Parse(slotString);
                    }
                }
            }

            // 子通道列表
            XmlNodeList channelNodeList = moduleNode.SelectNodes("channel");
            // Only direct channel children are selected. ChannelList is set only when at least one
            // channel results, so a module without channels has no such property.
            if (channelNodeList != null && channelNodeList.Count > 0)
            {
                // 转为数组
                JArray channelJArray = ChannelXmlReader.ToView(channelNodeList);
                if (channelJArray != null && channelJArray.Count > 0)
                {
                    // 赋予通道列表
                    itemJToken["ChannelList"] = channelJArray;
                }
            }
            return itemJToken;
        }
    }
}
