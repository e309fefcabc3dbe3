/*
 * Declares one conversion from a JToken to an XmlNode, given a document and parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetCPUAXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken cpuJToken);
    }
}
