/*
 * Builds an XML node from a JSON token, given the owning XmlDocument and a parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P700.XML
{
    public interface IPU710XmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param);
    }
}
