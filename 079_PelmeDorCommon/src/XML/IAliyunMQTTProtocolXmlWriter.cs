/*
 * Declares building an XML node from a JSON token, given the owning document and a parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IAliyunMQTTProtocolXmlWriter
    {
        XmlNode ToNode(XmlDocument doc,
                       XmlNode parentNode,
                       JToken protocolJToken);
    }
}
