/*
 * Writes ETH port JSON as XML nodes in the given document under a parent node; a JSON array yields
 * a node list, while a single token yields one node.
 */
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.XML
{
    public interface IETHPortXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken);
    }
}
