/*
 * Declares ToView overloads: a channel node list gives an array, and one node gives a token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IChannelXmlReader
    {
        JArray ToView(XmlNodeList param);

        JToken ToView(XmlNode param);
    }
}
