/*
 * Declares one ToNode that takes the XmlDocument, a parent node and one token, and returns a node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface ISytavikMQTTXmlWriterB
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param);

    }
}
