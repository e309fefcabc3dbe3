/*
 * Declares writing one LOC JSON token as an XML node under a parent.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML
{
    public interface ILOCXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param);
    }
}
