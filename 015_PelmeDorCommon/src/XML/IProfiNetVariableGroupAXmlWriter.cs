/*
 * Produces XmlNode results from JSON groups for a given XmlDocument and parent node; a JArray
 * input returns a List of nodes.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetVariableGroupAXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken);
    }
}
