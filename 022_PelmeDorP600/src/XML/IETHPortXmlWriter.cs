/*
 * Converts JSON into XML nodes through two overloads: a JArray gives a list of nodes and a single
 * JToken gives one node. Both take the owning XmlDocument and a parent node.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P600.XML
{
    public interface IETHPortXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken);
    }
}
