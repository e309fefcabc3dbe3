/*
 * Declares channel ToNode overloads: an array yields a list of nodes and a single token yields one
 * node, under the parent.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IChannelXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray channelJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken channelJToken);
    }
}
