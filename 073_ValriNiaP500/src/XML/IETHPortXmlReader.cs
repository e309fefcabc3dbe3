/*
 * Declares ToView overloads: an ETH node list gives an array, and one node gives a token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IETHPortXmlReader
    {
        JArray ToView(XmlNodeList ethNodeList);

        JToken ToView(XmlNode ethNode);
    }
}
