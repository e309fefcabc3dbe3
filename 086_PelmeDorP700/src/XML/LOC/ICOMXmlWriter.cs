/*
 * Declares writing COM JSON as XML under a parent node, where an array gives a node list and a
 * token gives one node.
 */
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.LOC
{
    public interface ICOMXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken comJToken);
    }
}
