/*
 * Builds LOC XML elements from loop controller JSON objects, from a single object or from a whole
 * array. Each element takes its attributes from fixed keys and gets an optional ARG child whose
 * inner XML comes from the Argument text. It also gets the module nodes built by the injected
 * channel group writer, which this class attaches itself.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    /// <summary>
    /// Writes a LOC module view back to its LOC node, as LOCXmlReaderImpl reads it: the attributes, the
    /// ARG node's inner XML (%16 back to double quotes) and the channel groups.
    /// </summary>
    [AppService(Name = "LOCXmlWriter", Type = typeof(ILOCXmlWriter))]
    public class LOCXmlWriterImpl : ILOCXmlWriter
    {
        [AppResource("ChannelGroupXmlWriter")]
        public IChannelGroupXmlWriter ChannelGroupXmlWriter;

        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray locJArray)
        {
            List<XmlNode> nodeList = new List<XmlNode>();
            // A null array gives an empty list; each element is also attached to parentNode when
            // one is given.
            foreach (JToken locJToken in locJArray ?? new JArray())
                nodeList.Add(ToNode(doc, parentNode, locJToken));
            return nodeList;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken locJToken)
        {
            XmlElement node = doc.CreateElement("LOC");
            node.SetAttribute("type", locJToken.Value<string>("LOCType"));
            node.SetAttribute("name", locJToken.Value<string>("LOCTypeName"));
            node.SetAttribute("interface", locJToken.Value<string>("Protocol"));
            node.SetAttribute("DO", locJToken.Value<string>("DOCount"));
            node.SetAttribute("DI", locJToken.Value<string>("DICount"));
            node.SetAttribute("AO", locJToken.Value<string>("AOCount"));
            node.SetAttribute("AI", locJToken.Value<string>("AICount"));
            // The id attribute is taken from OrderNumber, not from an Id key.
            node.SetAttribute("id", locJToken.Value<string>("OrderNumber"));
            string argument = locJToken.Value<string>("Argument");
            if (!string.IsNullOrEmpty(argument))
            {
                XmlElement argNode = doc.CreateElement("ARG");
                // Argument stores ARG's inner XML with %16 in place of each double quote; putting
                // the quotes back lets the quoted attribute values parse, and malformed text makes
                // InnerXml throw.
                argNode.InnerXml = argument.Replace("%16", "\"");
                node.AppendChild(argNode);
            }
            // The module writer returns its nodes without attaching them.
            if (locJToken["ModuleList"] is JArray moduleJArray)
                foreach (XmlNode moduleNode in ChannelGroupXmlWriter.ToNode(doc, node, moduleJArray) ?? new List<XmlNode>())
                    node.AppendChild(moduleNode);
            // The element is attached only when a parent is given, but it is returned in either
            // case.
            parentNode?.AppendChild(node);
            return node;
        }
    }
}
