/*
 * Declares channel variable ToNode overloads: an array yields a list of nodes and a single token
 * yields one node, each under the parent.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IChannelVariableXmlWriter
    {

        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken);

    }
}
