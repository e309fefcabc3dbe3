/*
 * Contract for building XML nodes under a given parent node from JSON, returning a node list for
 * an array and one node for a token.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P500.XML
{
    public interface IChannelGroupXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray moduleJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken);
    }
}
