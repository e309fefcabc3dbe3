/*
 * Turns module JSON back into XML elements, one per item in order, each with one channel child per
 * ChannelList entry. The elements are created in doc and returned without being attached to any
 * node.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Impl
{
    /// <summary>
    /// Writes channel groups (extension modules) as elements named by their Category, with the
    /// attributes (channel counts included) and channel elements the channel group reader takes back.
    /// </summary>
    [AppService(Names = new string[] { "ChannelGroupXmlWriter" }, Types = new Type[] { typeof(IChannelGroupXmlWriter) })]
    public class ChannelGroupXmlWriterImpl : IChannelGroupXmlWriter
    {
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            List<XmlNode> nodes = new List<XmlNode>();
            foreach (JToken moduleJToken in param)
            {
                nodes.Add(ToNode(doc, parentNode, moduleJToken));
            }
            return nodes;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken)
        {
            // Category becomes the element name, so a null or empty Category makes CreateElement
            // throw.
            XmlElement moduleNode = doc.CreateElement(moduleJToken.Value<string>("Category"));
            moduleNode.SetAttribute("type", moduleJToken.Value<string>("ModuleType"));
            moduleNode.SetAttribute("name", moduleJToken.Value<string>("ModuleTypeName"));
            // PositionName goes to id and OrderNumber to slot, matching the attributes the reader
            // maps back.
            moduleNode.SetAttribute("id", moduleJToken.Value<string>("PositionName"));
            moduleNode.SetAttribute("slot", moduleJToken.Value<string>("OrderNumber"));
            // Counts are written as strings; an integer 3 becomes "3", which the reader parses
            // back to 3.
            moduleNode.SetAttribute("DO", moduleJToken.Value<string>("DOCount"));
            moduleNode.SetAttribute("DI", moduleJToken.Value<string>("DICount"));
            moduleNode.SetAttribute("AO", moduleJToken.Value<string>("AOCount"));
            moduleNode.SetAttribute("AI", moduleJToken.Value<string>("AICount"));
            // A missing or non-array ChannelList counts as empty, so the module gets no channel
            // children.
            foreach (JToken channelJToken in (moduleJToken["ChannelList"] as JArray) ?? new JArray())
            {
                XmlElement channelNode = doc.CreateElement("channel");
                // The channel view's DataType is written as mode and WaveFilter as filter.
                channelNode.SetAttribute("name", channelJToken.Value<string>("Name"));
                channelNode.SetAttribute("mode", channelJToken.Value<string>("DataType"));
                channelNode.SetAttribute("type", channelJToken.Value<string>("ChannelType"));
                // A missing OPC reads as false and is written as 0.
                channelNode.SetAttribute("opc", channelJToken.Value<bool>("OPC") ? "1" : "0");
                channelNode.SetAttribute("filter", channelJToken.Value<string>("WaveFilter"));
                channelNode.SetAttribute("lower", channelJToken.Value<string>("LowerLimit"));
                channelNode.SetAttribute("upper", channelJToken.Value<string>("UpperLimit"));
                channelNode.SetAttribute("slot", channelJToken.Value<string>("OrderNumber"));
                moduleNode.AppendChild(channelNode);
            }
            return moduleNode;
        }
    }
}
