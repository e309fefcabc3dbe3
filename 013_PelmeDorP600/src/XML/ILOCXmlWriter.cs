/*
 * Contract whose one method takes an XML document, a parent node and a JSON token and returns one
 * node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P600.XML
{
    public interface ILOCXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param);
    }
}
