/*
 * Reads XML into JSON, with an XmlNodeList becoming a JArray and a single node becoming a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetCPUInterfaceAXmlReader
    {
        JArray ToView(XmlNodeList interfaceNodeList);

        JToken ToView(XmlNode interfaceNode);
    }
}
