/*
 * Declares ToNode overloads: an array yields a list of nodes and a single token yields one node,
 * under the parent.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IChannelGroupXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray moduleJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken);
    }
}
