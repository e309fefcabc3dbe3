/*
 * Reader contract converting either an XmlNodeList to a JArray or one XmlNode to a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML
{
    public interface ICANPortXmlReader
    {
        JArray ToView(XmlNodeList portNodeList);
        JToken ToView(XmlNode portNode);
    }
}
