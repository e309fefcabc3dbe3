/*
 * Maps one JToken to an XmlNode, given the target XmlDocument and a parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetCPUBXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken cpuJToken);
    }
}
