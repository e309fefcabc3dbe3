/*
 * Contract that turns an XML node list into a JSON array, or one XML node into a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P600.XML
{
    public interface ILOCCOMProtocolXmlReader
    {
        JArray ToView(XmlNodeList comNodeList);

        JToken ToView(XmlNode comNode);
    }
}
