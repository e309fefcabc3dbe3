/*
 * Builds a CM element from a device JSON object and wraps it in a new Root_Node element, which is
 * returned without being attached to doc or parentNode. Model and id are attributes of CM itself,
 * while the name and the redundancy flag go into the SYSTEM children BASIC and REDUNDANCY. Port
 * elements come from the ETH writer held in ETHService and are grouped under one NET element,
 * which is added even when there are no ports.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    /// <summary>
    /// Registered as CM710XmlWriter for ICM710XmlWriter. ETHService is only called when ETHList is
    /// a non-empty array.
    /// </summary>
    [AppService(Names = new string[] { "CM710XmlWriter" },
       Types = new Type[] { typeof(ICM710XmlWriter) })]
    /// <summary>
    /// CM710 XML编写器实现
    /// </summary>
    public class CM710XmlWriterImpl : ICM710XmlWriter
    {
        // "ETH端口XML编写器"
        [AppResource("CM710ETHPortXmlWriter")]
        public ICM710ETHPortXmlWriter ETHService;

        /// <summary>
        /// 转换为XmlNode对象
        /// </summary>
        /// <param name="doc">XmlDocument对象</param>
        /// <param name="parentNode">父结点</param>
        /// <param name="param">Json对象</param>
        /// <returns>XmlDocument对象</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            // The method returns this wrapper, not CM, so callers reach CM as its only child.
            XmlNode node = doc.CreateElement("Root_Node");
    
            XmlNode cmNode = doc.CreateElement("CM");
            // 设备型号
            XmlAttribute attDeviceType = doc.CreateAttribute("model");
            attDeviceType.Value = param.Value<string>("DeviceType");
            cmNode.Attributes.Append(attDeviceType);
            // 安装位置
            XmlAttribute attPositionName = doc.CreateAttribute("id");
            attPositionName.Value = param.Value<string>("PositionName");
            cmNode.Attributes.Append(attPositionName);

            // Begin SYSTEM
            XmlNode systemNode = doc.CreateElement("SYSTEM");
            // Begin BASIC
            XmlNode basicNode = doc.CreateElement("BASIC");
            // 设备名称
            XmlAttribute attName = doc.CreateAttribute("name");
            attName.Value = param.Value<string>("Name");
            basicNode.Attributes.Append(attName);
            systemNode.AppendChild(basicNode);
            // End BASIC

            // Begin REDUNDANCY
            XmlNode reduNode = doc.CreateElement("REDUNDANCY");
            // 是否冗余
            XmlAttribute attRedu = doc.CreateAttribute("mode");
            // Value<bool> gives false when Redundance is missing, so mode is always "1" or "0"; a
            // value that cannot convert to bool throws.
            attRedu.Value = param.Value<bool>("Redundance")  ? "1" : "0";
            reduNode.Attributes.Append(attRedu);
            systemNode.AppendChild(reduNode);
            // End REDUNDANCY

            // Begin OTHER
            XmlNode otherNode = doc.CreateElement("OTHER");
            // 系统类型描述信息
            XmlAttribute description = doc.CreateAttribute("description");
            // This attribute always holds the fixed text "description"; nothing from param reaches
            // it.
            description.Value = "description";
            otherNode.Attributes.Append(description);
            systemNode.AppendChild(otherNode);
            // End OTHER

            cmNode.AppendChild(systemNode);
            // End SYSTEM

            // Begin NET
            XmlNode netNode = doc.CreateElement("NET");
            // The as cast turns a missing or non-array ETHList into null, and the NET element is
            // then left empty.
            JArray ethList = param["ETHList"] as JArray;
            if (ethList != null && ethList.Count > 0)
            {
                // <NET>有多个...
                List<XmlNode> rt_xList = ETHService.ToNode(doc, netNode, ethList);
                // The returned list is checked again because the writer may give null; each
                // element it returns becomes a child of the NET element.
                if (rt_xList != null && rt_xList.Count > 0)
                {
                    foreach (XmlNode rt_xNode in rt_xList)
                    {
                        netNode.AppendChild(rt_xNode);
                    }
                }
            }
            // NET is added to CM in every case, so output with no ports still contains an empty
            // NET element.
            cmNode.AppendChild(netNode);
            // End NET

            node.AppendChild(cmNode);
            return node;
        }
    }
}
