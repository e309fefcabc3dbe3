/*
 * Converts group XML to JSON: a node list to a JArray, a node to a JToken.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.XML
{
    public interface IChannelGroupXmlReader
    {
        JArray ToView(XmlNodeList param);
        JToken ToView(XmlNode param);
    }
}
