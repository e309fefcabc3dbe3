/*
 * Contract that turns an XML node list into a JSON array, or one XML node into a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P600.XML
{
    public interface IChannelXmlReader
    {
        JArray ToView(XmlNodeList channelNodeList);

        JToken ToView(XmlNode channelNode);
    }
}
