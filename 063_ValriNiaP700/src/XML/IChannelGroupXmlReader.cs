/*
 * Reads module XML into JSON, with one overload for a node list and one for a single module node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P700.XML
{
    public interface IChannelGroupXmlReader
    {
        JArray ToView(XmlNodeList moduleNodeList);

        JToken ToView(XmlNode moduleNode);
    }
}
