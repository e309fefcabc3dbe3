/*
 * Declares reading module XML into JSON, where a node list becomes an array and a node becomes a
 * token.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface IChannelGroupXmlReader
    {
        JArray ToView(XmlNodeList moduleNodeList);

        JToken ToView(XmlNode moduleNode);
    }
}
