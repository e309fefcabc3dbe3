/*
 * Builds an XML node from a JSON token, given the owning XmlDocument and a parent node.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.XML
{
    public interface IIOCXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param);
    }
}
