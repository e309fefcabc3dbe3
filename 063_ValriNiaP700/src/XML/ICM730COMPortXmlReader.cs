/*
 * Reads COM port XML into JSON: a node list becomes a JSON array, and a single node becomes one
 * token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P700.XML
{
    public interface ICM730COMPortXmlReader
    {
        JArray ToView(XmlNodeList param);
        JToken ToView(XmlNode portNode);
    }
}
