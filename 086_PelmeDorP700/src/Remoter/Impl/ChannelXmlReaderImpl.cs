/*
 * Converts channel elements into JSON view objects, one object per element. It copies the name,
 * type, filter, lower, upper and slot attributes onto fixed property names. A missing attribute
 * leaves its property out rather than setting it to null, and the list overload returns null
 * instead of an empty array.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(
        Names = new string[] { "RemoteChannelXmlReader" },
        Types = new Type[] { typeof(IChannelXmlReader) }
    )]
    public class ChannelXmlReaderImpl : IChannelXmlReader
    {
        // Used by the module reader for each module's channel children. Nodes are converted in
        // list order, so the array keeps document order.
        public JArray ToView(XmlNodeList channelNodeList)
        {
            JArray listJArray = new JArray();

            foreach (XmlNode channelNode in channelNodeList)
            {
                JToken itemJToken = ToView(channelNode);
                if (itemJToken != null)
                {
                    listJArray.Add(itemJToken);
                }
            }
            if (listJArray.Count > 0)
            {
                return listJArray;
            }
            return null;
        }

        // Always returns a new object; an element with none of these attributes yields an empty
        // object.
        public JToken ToView(XmlNode channelNode)
        {
            JToken itemJToken = new JObject();
            {
                XmlAttribute attr = channelNode.Attributes["name"];
                if (attr != null)
                {
                    itemJToken["Name"] = attr.Value;
                }
            }
            {
                XmlAttribute attr = channelNode.Attributes["type"];
                if (attr != null)
                {
                    itemJToken["ChannelType"] = attr.Value;
                }
            }
            {
                XmlAttribute attr = channelNode.Attributes["filter"];
                if (attr != null)
                {
                    itemJToken["WaveFilter"] = attr.Value;
                }
            }
            {
                XmlAttribute attr = channelNode.Attributes["lower"];
                if (attr != null)
                {
                    // Both limits are copied as text and not parsed, so a non-numeric value passes
                    // through unchanged.
                    itemJToken["LowerLimit"] = attr.Value;
                }
            }
            {
                XmlAttribute attr = channelNode.Attributes["upper"];
                if (attr != null)
                {
                    itemJToken["UpperLimit"] = attr.Value;
                }
            }
            {
                // 此属性为控制器所用
                XmlAttribute attr = channelNode.Attributes["slot"];
                if (attr != null)
                {
                    string slotString = attr.Value;
                    if (slotString != null && slotString.Length > 0)
                    {
                        // Unlike the limits, slot is parsed: slot="12" gives OrderNumber 12, while
                        // non-integer text throws FormatException out of the conversion.
                        itemJToken["OrderNumber"] = int.Parse(slotString);
                    }
                }
            }
            return itemJToken;
        }
    }
}
