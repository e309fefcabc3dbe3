/*
 * Declares LOC ToNode overloads: an array yields a list of nodes and a single token yields one
 * node, under the parent.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface ILOCXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray locJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken locJToken);
    }
}
