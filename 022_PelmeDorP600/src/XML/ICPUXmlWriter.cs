/*
 * Converts a JSON token into one XmlNode, given the owning XmlDocument and a parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P600.XML
{
    public interface ICPUXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken);
    }
}
