/*
 * Declares reading channel XML into JSON, where a node list becomes an array and a node becomes a
 * token.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface IChannelXmlReader
    {
        JArray ToView(XmlNodeList channelNodeList);

        JToken ToView(XmlNode channelNode);
    }
}
