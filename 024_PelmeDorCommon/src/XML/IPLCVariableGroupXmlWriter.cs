/*
 * Declares conversion into XML: given the XmlDocument and a parent node, a JArray becomes a List
 * of XmlNode and one JToken becomes one XmlNode.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IPLCVariableGroupXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken);
    }
}
