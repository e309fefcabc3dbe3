/*
 * Declares one ToView that maps a single XmlNode to a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML
{
    public interface ISytavikMQTTXmlReaderB
    {
        JToken ToView(System.Xml.XmlNode param);
    }
}
