/*
 * Contracts converting language or text XML nodes into JSON, either a whole node list or one node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace TorvoLin.XML
{
    public interface ILanguageXmlReader
    {
        JArray ToView(XmlNodeList languageNodeList);

        JToken ToView(XmlNode languageNode);
    }

    public interface ITextXmlReader
    {
        JArray ToView(XmlNodeList textNodeList);

        JToken ToView(XmlNode textNode);
    }
}
