/*
 * Writer contract building XML nodes for CAN ports inside a given document and parent node.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P500.XML
{
    public interface ICANPortXmlWriter
    {
        /// <summary>
        /// The JArray overload returns a List of nodes; the JToken overload returns one node.
        /// </summary>
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray portJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken);
    }
}
