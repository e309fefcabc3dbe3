/*
 * Declares converting JSON variables into XML nodes inside a given document and under a given
 * parent node.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IMBSVariableXmlWriter
    {
        /// <summary>
        /// The JArray overload yields a List of nodes, while the JToken overload yields one
        /// XmlNode.
        /// </summary>
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken);
    }
}
