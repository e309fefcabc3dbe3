/*
 * Declares one JToken-to-XmlNode conversion that takes a document and a parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetSlaveETHPortBXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken);
    }
}
