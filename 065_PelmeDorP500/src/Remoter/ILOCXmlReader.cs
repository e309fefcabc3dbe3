/*
 * Converts LOC XML to JSON: a node list to a JArray, a node to a JToken.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.XML;

namespace PelmeDor.P500.Remoter
{
    public interface ILOCXmlReader
    {
        JArray ToView(XmlNodeList param);

        JToken ToView(XmlNode param);
    }
}
