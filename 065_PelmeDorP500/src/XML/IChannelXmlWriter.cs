/*
 * Contract for building XML nodes under a given parent node from JSON channel data, returning a
 * list for an array and one node for a token.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P500.XML
{
    public interface IChannelXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray channelJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken channelJToken);
    }
}
