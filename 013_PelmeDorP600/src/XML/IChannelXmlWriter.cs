/*
 * Contract that takes an XML document, a parent node and JSON data, returning a list of nodes for
 * an array or one node for a single token.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P600.XML
{
    public interface IChannelXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray channelJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken channelJToken);
    }
}
