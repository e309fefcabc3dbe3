/*
 * Declares two ToView overloads: an XmlNodeList maps to a JArray, and one XmlNode maps to a
 * JToken.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.XML
{
    public interface ISytavikMQTTPUBTopicVariableXmlReaderB
    {
        JArray ToView(System.Xml.XmlNodeList param);
        JToken ToView(System.Xml.XmlNode param);
    }
}
