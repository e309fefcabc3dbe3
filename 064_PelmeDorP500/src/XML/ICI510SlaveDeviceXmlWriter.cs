/*
 * Writer contract producing one XmlNode from a JToken within a document and parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML
{
    public interface ICI510SlaveDeviceXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parenNode, JToken deviceJToken);
    }
}
