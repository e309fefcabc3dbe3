/*
 * Converts XML into JSON through two overloads: a node list into a JArray, a single node into a
 * JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P600.XML
{
    public interface IETHPortXmlReader
    {
        JArray ToView(XmlNodeList ethNodeList);
        JToken ToView(XmlNode ethNode);
    }
}
