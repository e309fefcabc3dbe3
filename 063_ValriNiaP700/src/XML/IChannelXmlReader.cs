/*
 * Reads channel XML into JSON, with one overload for a node list and one for a single channel
 * node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P700.XML
{
    public interface IChannelXmlReader
    {
        JArray ToView(XmlNodeList channelNodeList);

        JToken ToView(XmlNode channelNode);
    }
}
