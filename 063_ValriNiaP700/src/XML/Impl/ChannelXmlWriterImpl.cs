/*
 * Builds channel XML elements from JSON channel objects. The list overload converts each token
 * through the single-token overload and returns null rather than an empty list. Each element
 * always gets name, type, opc and slot attributes. The mode, filter, lower and upper attributes
 * appear only when their JSON value is a non-empty string. Elements are created by the document
 * but left detached for the caller to append.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ValriNia.P700.XML.Impl
{
    [AppServiceAttribute(Names = new string[] { "ChannelXmlWriter" }, Types = new Type[] { typeof(IChannelXmlWriter) })]
    public class ChannelXmlWriterImpl : IChannelXmlWriter
    {
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            // Holds the detached channel nodes in the same order as the input array.
            List<XmlNode> channels = new List<XmlNode>();
            foreach (JToken token in param)
            {
                XmlNode node = this.ToNode(doc, parentNode, token);
                if (node != null)
                {
                    channels.Add(node);
                }
            }
            // An empty array yields null, not an empty list.
            if (channels.Count > 0)
            {
                return channels;
            }
            return null;
        }
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {

            XmlNode channelNode = doc.CreateElement("channel");
            //字段：Name
            XmlAttribute nameAttribute = doc.CreateAttribute("name");
            // Name and type are written even when their keys are missing.
            nameAttribute.Value = param.Value<string>("Name");
            channelNode.Attributes.Append(nameAttribute);
            //字段：DataType
            string dataMode = param.Value<string>("DataType");
            // A missing key gives null and an empty string fails the length check, so either case
            // leaves out the mode attribute.
            if (dataMode != null && dataMode.Length > 0)
            {
                XmlAttribute dataModeAttribute = doc.CreateAttribute("mode");
                dataModeAttribute.Value = dataMode;
                channelNode.Attributes.Append(dataModeAttribute);
            }
            //字段：ChannelType
            XmlAttribute typeAttribute = doc.CreateAttribute("type");
            typeAttribute.Value = param.Value<string>("ChannelType");
            channelNode.Attributes.Append(typeAttribute);
            //字段：WaveFilter
            string waveFilter = param.Value<string>("WaveFilter");
            // Same rule as mode: the filter attribute exists only for non-empty text.
            if (waveFilter != null && waveFilter.Length > 0)
            {
                XmlAttribute waveFilterAttribute = doc.CreateAttribute("filter");
                waveFilterAttribute.Value = waveFilter;
                channelNode.Attributes.Append(waveFilterAttribute);
            }
            //字段：LowerLimit
            string flagLow = param.Value<string>("LowerLimit");
            // Limits are copied as text; a numeric JSON value such as 10 is written as "10".
            if (flagLow != null && flagLow.Length > 0)
            {
                XmlAttribute flagLowAttribute = doc.CreateAttribute("lower");
                flagLowAttribute.Value = flagLow;
                channelNode.Attributes.Append(flagLowAttribute);
            }
            //字段：UpperLimit
            string flagHigh = param.Value<string>("UpperLimit");
            if (flagHigh != null && flagHigh.Length > 0)
            {
                XmlAttribute flagHighAttribute = doc.CreateAttribute("upper");
                flagHighAttribute.Value = flagHigh;
                channelNode.Attributes.Append(flagHighAttribute);
            }
            //字段：OPC
            bool opc = param.Value<bool>("OPC");
            XmlAttribute opcAttribute = doc.CreateAttribute("opc");
            // The boolean becomes "1" or "0".
            opcAttribute.Value = opc ? "1" : "0";
            channelNode.Attributes.Append(opcAttribute);
            //字段：槽号
            int slot = param.Value<int>("OrderNumber");
            XmlAttribute slotAttribute = doc.CreateAttribute("slot");
            slotAttribute.Value = slot.ToString();
            channelNode.Attributes.Append(slotAttribute);
            // Attribute order follows the appends: name, optional mode, type, optional filter,
            // lower and upper, then opc and slot.
            return channelNode;
        }
    }
}
