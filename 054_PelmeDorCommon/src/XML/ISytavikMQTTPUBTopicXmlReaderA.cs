/*
 * Declares two ToView overloads: a node list maps to a JArray, and one node to a JToken.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.XML
{
    public interface ISytavikMQTTPUBTopicXmlReaderA
    {
        JArray ToView(System.Xml.XmlNodeList param);
        JToken ToView(System.Xml.XmlNode param);
    }
}
