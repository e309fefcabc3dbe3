/*
 * Turns a CM720 device's JSON view into XML. It builds a CM element with model and id attributes,
 * a SYSTEM child that holds BASIC, REDUNDANCY and OTHER elements, and a NET child. The NET child
 * is filled with the nodes that the injected Ethernet writer builds from ETHList. The CM element
 * is returned inside a Root_Node wrapper that is not attached to doc.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    [AppService(
        Names = new string[] { "CM720XmlWriter" },
        Types = new Type[] { typeof(ICM720XmlWriter) })]
    public class CM720XmlWriterImpl : ICM720XmlWriter
    {
        [AppResource("CM720ETHPortXmlWriter")]
        public ICM720ETHPortXmlWriter ETHService;

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            XmlNode node = doc.CreateElement("Root_Node");

            XmlNode cmNode = doc.CreateElement("CM");
            XmlAttribute model = doc.CreateAttribute("model");
            model.Value = param.Value<string>("DeviceType");
            cmNode.Attributes.Append(model);
            XmlAttribute id = doc.CreateAttribute("id");
            id.Value = param.Value<string>("PositionName");
            cmNode.Attributes.Append(id);

            // The name and redundancy flag go into child elements of SYSTEM rather than onto CM.
            // IsHost, versions, times and activation values are not written.
            XmlNode systemNode = doc.CreateElement("SYSTEM");
            XmlNode basicNode = doc.CreateElement("BASIC");
            XmlAttribute name = doc.CreateAttribute("name");
            name.Value = param.Value<string>("Name");
            basicNode.Attributes.Append(name);
            systemNode.AppendChild(basicNode);
            XmlNode redundancyNode = doc.CreateElement("REDUNDANCY");
            XmlAttribute mode = doc.CreateAttribute("mode");
            // A missing Redundance key reads as false and is written as "0"; true is written as
            // "1".
            mode.Value = param.Value<bool>("Redundance") ? "1" : "0";
            redundancyNode.Attributes.Append(mode);
            systemNode.AppendChild(redundancyNode);
            XmlNode otherNode = doc.CreateElement("OTHER");
            XmlAttribute desc = doc.CreateAttribute("description");
            // The description attribute always holds the literal text "description"; nothing from
            // param feeds it.
            desc.Value = "description";
            otherNode.Attributes.Append(desc);
            systemNode.AppendChild(otherNode);
            cmNode.AppendChild(systemNode);

            // NET is appended to CM even when ETHList is missing or empty, so it can be written
            // with no children.
            XmlNode argNode = doc.CreateElement("NET");
            JArray portList = param["ETHList"] as JArray;
            if (portList != null && portList.Count > 0)
            {
                List<XmlNode> portNodeList = ETHService.ToNode(doc, argNode, portList);
                if (portNodeList != null && portNodeList.Count > 0)
                {
                    foreach (XmlNode n in portNodeList)
                    {
                        argNode.AppendChild(n);
                    }
                }
            }
            cmNode.AppendChild(argNode);

            node.AppendChild(cmNode);

            return node;
        }
    }
}
