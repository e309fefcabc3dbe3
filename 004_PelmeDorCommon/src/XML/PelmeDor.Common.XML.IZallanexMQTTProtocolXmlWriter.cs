/*
 * Declares turning a protocol JSON token into an XML node under a given parent.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML
{
    public interface IZallanexMQTTProtocolXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken protocolJToken);
    }
}
