/*
 * Declares ETH port ToNode overloads: an array yields a list of nodes and a single token yields
 * one node, under the parent.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IETHPortXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken);
    }
}
