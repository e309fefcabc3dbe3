/*
 * Reader contract converting an XmlNodeList to a JArray, or one XmlNode to a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML
{
    public interface IETHPortXmlReader
    {
        JArray ToView(XmlNodeList param);
        JToken ToView(XmlNode param);
    }
}
