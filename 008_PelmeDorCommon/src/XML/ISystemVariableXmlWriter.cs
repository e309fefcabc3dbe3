/*
 * Declares overloads that write a JArray as a list of XmlNode or one JToken as a single XmlNode,
 * given the owning XmlDocument and a parent node.
 */
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML
{
    public interface ISystemVariableXmlWriter
    {

        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken);
    }
}
