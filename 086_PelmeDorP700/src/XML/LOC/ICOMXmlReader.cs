/*
 * Declares reading COM XML into JSON, where a node list becomes an array and a node becomes a
 * token.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.LOC
{
    public interface ICOMXmlReader
    {
        JArray ToView(XmlNodeList comNodeList);

        JToken ToView(XmlNode comNode);
    }
}
