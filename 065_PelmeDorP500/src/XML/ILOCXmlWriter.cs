/*
 * Contract for building XML nodes under a given parent node from JSON data, returning a node list
 * for an array and one node for a single token.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML
{
    public interface ILOCXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray locJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken locJToken);
    }
}
