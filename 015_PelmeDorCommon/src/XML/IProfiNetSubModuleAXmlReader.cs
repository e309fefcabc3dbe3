/*
 * Reads XML into JSON: an XmlNodeList becomes a JArray, and a single node becomes a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetSubModuleAXmlReader
    {
        JArray ToView(XmlNodeList moduleNodeList);

        JToken ToView(XmlNode moduleNode);
    }
}
