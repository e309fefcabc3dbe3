/*
 * Builds one LOC element from a station's JSON by copying six values as attributes. It then
 * appends the nodes returned by the ETH port writer, the COM port writer and the channel group
 * writer, in that order. The new element is returned rather than attached to parentNode, and it is
 * the parent handed to the three writers.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Impl
{
    /// <summary>
    /// Writes a local IO station as a LOC element with the attributes the LOC reader takes back
    /// (type, name, interface, id, count, slot) and its ports and channel groups inside.
    /// </summary>
    [AppService(Names = new string[] { "LOCXmlWriter" }, Types = new Type[] { typeof(ILOCXmlWriter) })]
    public class LOCXmlWriterImpl : ILOCXmlWriter
    {
        // ToNode calls the three writers without a null check, so each must be set before it runs.
        [AppResource("ChannelGroupXmlWriter")]
        public IChannelGroupXmlWriter ModuleXmlWriter;

        [AppResource("LOCETHXmlWriter")]
        public PelmeDor.P700.XML.LOC.IETHXmlWriter ETHXmlWriter;

        [AppResource("LOCCOMXmlWriter")]
        public PelmeDor.P700.XML.LOC.ICOMXmlWriter COMXmlWriter;

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            XmlElement locNode = doc.CreateElement("LOC");
            // Value<string> turns a number into its text, so a Count of 4 is written as "4".
            locNode.SetAttribute("type", param.Value<string>("LOCType"));
            locNode.SetAttribute("name", param.Value<string>("LOCTypeName"));
            locNode.SetAttribute("interface", param.Value<string>("Protocol"));
            locNode.SetAttribute("id", param.Value<string>("PositionName"));
            locNode.SetAttribute("count", param.Value<string>("Count"));
            locNode.SetAttribute("slot", param.Value<string>("OrderNumber"));
            // A missing or non-array ETHList is passed as an empty array, and a null result
            // appends nothing.
            foreach (XmlNode portNode in ETHXmlWriter.ToNode(doc, locNode, param["ETHList"] as JArray ?? new JArray()) ?? new List<XmlNode>())
            {
                locNode.AppendChild(portNode);
            }
            foreach (XmlNode portNode in COMXmlWriter.ToNode(doc, locNode, param["COMList"] as JArray ?? new JArray()) ?? new List<XmlNode>())
            {
                locNode.AppendChild(portNode);
            }
            // Unlike the port lists, a missing or non-array ModuleList skips the group writer
            // entirely.
            if (param["ModuleList"] is JArray moduleJArray)
            {
                foreach (XmlNode moduleNode in ModuleXmlWriter.ToNode(doc, locNode, moduleJArray))
                {
                    locNode.AppendChild(moduleNode);
                }
            }
            return locNode;
        }
    }
}
