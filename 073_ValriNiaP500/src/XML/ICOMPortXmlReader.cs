/*
 * Declares ToView overloads: a node list gives an array, a single node gives one token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface ICOMPortXmlReader
    {
        JArray ToView(XmlNodeList param);

        JToken ToView(XmlNode portNode);
    }
}
