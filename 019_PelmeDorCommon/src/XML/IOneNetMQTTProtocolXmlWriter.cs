/*
 * Contract for writing protocol JSON into an XML node under a parent.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IOneNetMQTTProtocolXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken protocolJToken);
    }
}
