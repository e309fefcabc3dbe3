/*
 * Contract for reading XML into JSON: a node list becomes a JArray, a single node a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML
{
    public interface ILOCXmlReader {
        JArray ToView(XmlNodeList param);
        JToken ToView(XmlNode param);
    }
}
