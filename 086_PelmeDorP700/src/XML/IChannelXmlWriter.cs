/*
 * Declares writing channel JSON as XML under a parent node, where an array gives a node list and a
 * token gives one node.
 */
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.XML
{
    public interface IChannelXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param);
    }
}
