/*
 * Converts XML to JSON: a node list gives a JArray, and a single node gives a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetModuleAXmlReader
    {
        JArray ToView(XmlNodeList moduleNodeList);

        JToken ToView(XmlNode moduleNode);
    }
}
