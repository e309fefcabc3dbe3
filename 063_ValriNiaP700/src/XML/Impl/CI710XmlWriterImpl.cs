/*
 * Turns a CI device's JSON view back into XML. It builds a CI element whose attributes come from
 * the top-level properties and adds an ARG child that holds the slave and backplane modes. It then
 * asks the injected Ethernet and serial writers for port nodes and appends what they return to
 * ARG. The CI element is wrapped in a Root_Node element, which is returned but not attached to doc
 * or parentNode.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    [AppService(Names = new string[] { "CI710XmlWriter" }, Types = new Type[] { typeof(ICI710XmlWriter) })]
    public class CI710XmlWriterImpl : ICI710XmlWriter
    {
        [AppResource("ETHPortXmlWriter")]
        public IETHPortXmlWriter ETHService;

        [AppResource("COMPortXmlWriter")]
        public ICOMPortXmlWriter COMService;

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            XmlNode node = doc.CreateElement("Root_Node");

            XmlNode cmNode = doc.CreateElement("CI");
            XmlAttribute model = doc.CreateAttribute("model");
            model.Value = param.Value<string>("DeviceType");
            cmNode.Attributes.Append(model);
            XmlAttribute name = doc.CreateAttribute("name");
            name.Value = param.Value<string>("Name");
            cmNode.Attributes.Append(name);
            XmlAttribute id = doc.CreateAttribute("id");
            id.Value = param.Value<string>("PositionName");
            cmNode.Attributes.Append(id);
            XmlAttribute redu_mode = doc.CreateAttribute("redu_mode");
            // Booleans become "1" or "0", the reverse of the reader's test for "1". A missing
            // Redundance or IsHost key reads as false and is written as "0".
            redu_mode.Value = param.Value<bool>("Redundance") ? "1" : "0";
            cmNode.Attributes.Append(redu_mode);
            XmlAttribute redu_status = doc.CreateAttribute("redu_status");
            redu_status.Value = param.Value<bool>("IsHost") ? "1" : "0";
            cmNode.Attributes.Append(redu_status);

            XmlNode argNode = doc.CreateElement("ARG");
            XmlNode slave_modeNode = doc.CreateElement("SLAVE_MODE");
            XmlAttribute mode = doc.CreateAttribute("mode");
            mode.Value = param.Value<string>("SlaveMode");
            slave_modeNode.Attributes.Append(mode);
            argNode.AppendChild(slave_modeNode);
            XmlNode backplane_modeNode = doc.CreateElement("BACKPLANE_MODE");
            XmlAttribute bpmode = doc.CreateAttribute("mode");
            bpmode.Value = param.Value<string>("BackPlaneMode");
            backplane_modeNode.Attributes.Append(bpmode);
            argNode.AppendChild(backplane_modeNode);

            // An absent, non-array or empty ETHList skips the call. Returned nodes are appended in
            // list order, and a null or empty return adds nothing.
            JArray netList = param["ETHList"] as JArray;
            if (netList != null && netList.Count > 0)
            {
                List<XmlNode> netNodeList = ETHService.ToNode(doc, argNode, netList);
                if (netNodeList != null && netNodeList.Count > 0)
                {
                    foreach (XmlNode n in netNodeList)
                    {
                        argNode.AppendChild(n);
                    }
                }
            }
            // The serial list follows the same rules as ETHList, so its nodes come after the
            // Ethernet nodes in the order this method appends them.
            JArray comList = param["COMList"] as JArray;
            if (comList != null && comList.Count > 0)
            {
                List<XmlNode> comNodeList = COMService.ToNode(doc, argNode, comList);
                if (comNodeList != null && comNodeList.Count > 0)
                {
                    foreach (XmlNode n in comNodeList)
                    {
                        argNode.AppendChild(n);
                    }
                }
            }

            // In this method's append order, ARG holds SLAVE_MODE, then BACKPLANE_MODE, then the
            // Ethernet nodes, then the serial nodes.
            cmNode.AppendChild(argNode);

            node.AppendChild(cmNode);

            return node;
        }
    }
}
