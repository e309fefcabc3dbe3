/*
 * Builds a CPU element from a device JSON object and wraps it in a new Root_Node element, which is
 * returned without being attached. Model, name, id and the two redundancy flags are all attributes
 * of CPU itself. An ARG child holds the NET elements that the ETH writer in ETHService produces
 * from ETHList, and ARG is added even when there are none.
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
    /// Registered as PU710XmlWriter for IPU710XmlWriter. ETHService is only called when ETHList is
    /// a non-empty array.
    /// </summary>
    [AppService(Names = new string[] { "PU710XmlWriter" },
        Types = new Type[] { typeof(IPU710XmlWriter) })]
    /// <summary>
    /// CU/PT710 XML编写器实现
    /// </summary>
    public class PU710XmlWriterImpl:IPU710XmlWriter
    {
        // "ETH端口XML编写器"
        [AppResource("ETHPortXmlWriter")]
        public IETHPortXmlWriter ETHService;

        /// <summary>
        /// 转换为XmlNode对象
        /// </summary>
        /// <param name="doc">XmlDocument对象</param>
        /// <param name="parentNode">父结点</param>
        /// <param name="param">LOC信息JObject对象</param>
        /// <returns>XmlNode对象</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            // Callers get this wrapper, with CPU as its only child, not CPU directly.
            XmlNode node = doc.CreateElement("Root_Node");

            XmlNode localNode = doc.CreateElement("CPU");
            // 设备型号
            XmlAttribute attDeviceType = doc.CreateAttribute("model");
            attDeviceType.Value = param.Value<string>("DeviceType");
            localNode.Attributes.Append(attDeviceType);
            // 设备名称
            XmlAttribute attName = doc.CreateAttribute("name");
            attName.Value = param.Value<string>("Name");
            localNode.Attributes.Append(attName);
            // 安装位置
            XmlAttribute attPositionName = doc.CreateAttribute("id");
            attPositionName.Value = param.Value<string>("PositionName");
            localNode.Attributes.Append(attPositionName);
            // 是否冗余
            XmlAttribute attRedu = doc.CreateAttribute("redu_mode");
            // A missing Redundance gives false and therefore "0"; a value that cannot convert to
            // bool throws.
            attRedu.Value = param.Value<bool>("Redundance") ? "1" : "0";
            localNode.Attributes.Append(attRedu);
            // 是否主机
            XmlAttribute attHost = doc.CreateAttribute("redu_status");
            // IsHost uses the same rule: true gives "1", and false or a missing key gives "0".
            attHost.Value = param.Value<bool>("IsHost") ? "1" : "0";
            localNode.Attributes.Append(attHost);

            // Begin ARG
            XmlNode argNode = doc.CreateElement("ARG");
            // A missing or non-array ETHList becomes null through the cast, which leaves ARG
            // empty.
            JArray networkList = param["ETHList"] as JArray;
            if (networkList != null && networkList.Count > 0)
            {
                // <NET>有多个...
                List<XmlNode> netList = ETHService.ToNode(doc, argNode, networkList);
                // The writer may return null for an empty result, so both checks are needed before
                // the NET elements are added under ARG.
                if (netList != null && netList.Count > 0)
                {
                    foreach (XmlNode netNode in netList)
                    {
                        argNode.AppendChild(netNode);
                    }
                }
            }
            // ARG is always added to CPU, so a device with no ports still has an empty ARG
            // element.
            localNode.AppendChild(argNode);
            // End ARG

            node.AppendChild(localNode);
            return node;
        }
    }
}
