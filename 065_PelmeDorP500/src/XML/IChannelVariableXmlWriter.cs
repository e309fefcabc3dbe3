/*
 * Contract for building XML nodes under a given parent node from JSON variable data, returning a
 * node list for an array and one node for a single token.
 */
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.XML
{
    public interface IChannelVariableXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken);
    }
}
