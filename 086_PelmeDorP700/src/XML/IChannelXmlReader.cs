/*
 * Declares reading channel XML into JSON, where a node list becomes an array and a node becomes a
 * token.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.XML
{
    public interface IChannelXmlReader
    {
        JArray ToView(XmlNodeList channelNodeList);

        JToken ToView(XmlNode channelNode);
    }
}
