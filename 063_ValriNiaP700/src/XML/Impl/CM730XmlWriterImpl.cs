/*
 * Builds the XML tree for a device configuration from a JSON view object. A detached Root_Node
 * wraps one SOE element. SOE carries model and id attributes, a SYSTEM element with BASIC,
 * REDUNDANCY and OTHER children, and an ARG element filled with port elements. Ethernet and serial
 * entries come from the injected port writers, which return detached nodes, so this method appends
 * them to ARG itself, Ethernet first. The caller must append the returned root where it is needed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ValriNia.P700.XML.Impl
{
    [AppServiceAttribute(Names = new string[] { "CM730XmlWriter" }, Types = new Type[] { typeof(ICM730XmlWriter) })]
    public class CM730XmlWriterImpl : ICM730XmlWriter
    {
        // Filled by resource injection; it must be set before a non-empty ETHList reaches ToNode.
        [AppResourceAttribute("CM730ETHPortXmlWriter")]
        public ICM730ETHPortXmlWriter ETHService = null;

        // Injected serial port writer, called only when COMList holds at least one entry.
        [AppResourceAttribute("CM730COMPortXmlWriter")]
        public ICM730COMPortXmlWriter COMService = null;

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            // Wrapper element returned to the caller, with SOE as its only child.
            XmlNode soeRootNode = doc.CreateElement("Root_Node");
            XmlNode soeNode = doc.CreateElement("SOE");
            //字段：DeviceType
            XmlAttribute typeAttribute = doc.CreateAttribute("model");
            typeAttribute.Value = param.Value<string>("DeviceType");
            soeNode.Attributes.Append(typeAttribute);
            //字段PositionName
            XmlAttribute posAttribute = doc.CreateAttribute("id");
            posAttribute.Value = param.Value<string>("PositionName");
            soeNode.Attributes.Append(posAttribute);

            XmlNode nodeSystem = doc.CreateElement("SYSTEM");
            XmlNode nodeBasic = doc.CreateElement("BASIC");
            //字段：Name
            XmlAttribute nameAttribute = doc.CreateAttribute("name");
            // The view's Name is stored on SYSTEM/BASIC, not on the SOE element.
            nameAttribute.Value = param.Value<string>("Name");
            nodeBasic.Attributes.Append(nameAttribute);
            nodeSystem.AppendChild(nodeBasic);

            XmlNode nodeRedu = doc.CreateElement("REDUNDANCY");
            //字段：Redundance
            XmlAttribute redunAttribute = doc.CreateAttribute("mode");
            // Redundance becomes "1" or "0" on the REDUNDANCY element.
            redunAttribute.Value = param.Value<bool>("Redundance") ? "1" : "0";
            nodeRedu.Attributes.Append(redunAttribute);
            nodeSystem.AppendChild(nodeRedu);

            XmlNode otherNode = doc.CreateElement("OTHER");
            XmlAttribute descAttribute = doc.CreateAttribute("description");
            // The description attribute always carries the fixed text "description".
            descAttribute.Value = "description";
            otherNode.Attributes.Append(descAttribute);
            nodeSystem.AppendChild(otherNode);

            soeNode.AppendChild(nodeSystem);

            XmlNode portNode = doc.CreateElement("ARG");
            #region 以太网端口配置
            // The as-cast turns a missing or non-array ETHList into null, so this block is skipped
            // instead of throwing.
            JArray ethList = param["ETHList"] as JArray;
            if (ethList != null && ethList.Count > 0)
            {
                // The port writers return detached nodes, which are appended here in array order.
                List<XmlNode> enetNodes = this.ETHService.ToNode(doc, portNode, ethList);
                if (enetNodes != null && enetNodes.Count > 0)
                {
                    foreach (XmlNode enetNode in enetNodes)
                    {
                        portNode.AppendChild(enetNode);
                    }
                }
            }
            #endregion

            #region 串行端口配置
            JArray comList = param["COMList"] as JArray;
            if (comList != null && comList.Count > 0)
            {
                List<XmlNode> comNodes = this.COMService.ToNode(doc, portNode, comList);
                if (comNodes != null && comNodes.Count > 0)
                {
                    foreach (XmlNode comNode in comNodes)
                    {
                        portNode.AppendChild(comNode);
                    }
                }
            }
            #endregion

            // ARG is appended even when both lists are empty, so SOE always has an ARG child.
            soeNode.AppendChild(portNode);

            soeRootNode.AppendChild(soeNode);

            return soeRootNode;
        }
    }
}
