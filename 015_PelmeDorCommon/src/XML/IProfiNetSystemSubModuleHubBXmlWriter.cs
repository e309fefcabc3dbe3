/*
 * Maps one JToken to an XmlNode, given a target document and a parent node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetSystemSubModuleHubBXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken hubJToken);
    }
}
