/*
 * Declares writing a protocol's JSON as an XML node under a parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IAzureMQTTProtocolXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken protocolJToken);
    }
}
