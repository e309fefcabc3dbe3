/*
 * Declares writing a CPU device JToken as an XmlNode under a parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML
{
    public interface ICPUXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken);
    }
}
