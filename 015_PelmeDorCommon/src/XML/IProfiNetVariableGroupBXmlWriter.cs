/*
 * Maps JSON groups to XmlNode objects under a parent node, with a JArray overload that returns a
 * List of nodes.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetVariableGroupBXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken);
    }
}
