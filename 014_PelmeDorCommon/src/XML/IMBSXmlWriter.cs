/*
 * Declares building an XmlNode for an MBS JToken within a given document and parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IMBSXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken mbsJToken);
    }
}
