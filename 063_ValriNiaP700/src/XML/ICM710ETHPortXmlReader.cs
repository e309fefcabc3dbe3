/*
 * Reads ETH port XML into JSON, with one overload for a node list and one for a single node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P700.XML
{
    public interface ICM710ETHPortXmlReader
    {
        JArray ToView(XmlNodeList ethNodeList);

        JToken ToView(XmlNode ethNode);
    }
}
