/*
 * Reads the first CM child of the given node and flattens it into one JSON object for display. The
 * device attributes, the SYSTEM children VERSION, TIME, ACTIVATION and SN, and the ARG port lists
 * all become properties of that same object. Port lists are not parsed here: the NET and COM
 * element lists go to the two port readers held in the public fields, and their results are stored
 * as ETHList and COMList. A missing element or attribute leaves its key out, except for the two
 * redundancy flags, which always get a boolean.
 */
using System;
using System.Xml;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    /// <summary>
    /// Registered as CM710XmlReader for ICM710XmlReader. The two public fields below are marked
    /// with AppResource names and are never assigned in this class, so they must be set before
    /// ToView reaches an ARG element.
    /// </summary>
    [AppService(Names = new string[] { "CM710XmlReader" },
        Types = new Type[] { typeof(ICM710XmlReader) })]
    /// <summary>
    /// CM710 XML读取器实现
    /// </summary>
    public class CM710XmlReaderImpl : ICM710XmlReader
    {
        // "ETH端口XML读取器"
        [AppResource("CM710ETHPortXmlReader")]
        public ICM710ETHPortXmlReader ETHService;

        // "COM端口XML读取器"
        [AppResource("CM710COMPortXmlReader")]
        public ICM710COMPortXmlReader COMService;

        /// <summary>
        /// 将集控模块XmlNode转换为View Json对象
        /// </summary>
        /// <param name="param">集控模块XmlNode</param>
        /// <returns>集控模块View Json对象</returns>
        public JToken ToView(XmlNode param)
        {
            // The result starts as an empty object and is returned even when there is no CM child,
            // so a node without CM gives {} rather than null.
            JToken json = new JObject();

            // A plain name in SelectSingleNode matches only a direct child, and only the first CM
            // child is read; CM elements nested deeper are not found.
            XmlNode cmNode = param.SelectSingleNode("CM");
            if (cmNode != null)
            {
                // 设备型号
                XmlAttribute attrCMType = cmNode.Attributes["model"];
                if (attrCMType != null)
                {
                    json["DeviceType"] = attrCMType.Value;
                }
                // 设备名称
                XmlAttribute attrName = cmNode.Attributes["name"];
                if (attrName != null)
                {
                    json["Name"] = attrName.Value;
                }
                // 安装位置
                XmlAttribute attrInstalPos = cmNode.Attributes["id"];
                if (attrInstalPos != null)
                {
                    json["PositionName"] = attrInstalPos.Value;
                }
                // 是否冗余
                XmlAttribute attrRedu = cmNode.Attributes["redu_mode"];
                if (attrRedu != null)
                {
                    string value = attrRedu.Value;
                    // Only the exact text "1" counts as true, so "0", "true" or any other value
                    // gives false.
                    json["Redundance"] = (value == "1");
                }
                else
                {
                    // A missing redu_mode still writes Redundance = false, so this key is always
                    // present, unlike the string keys above.
                    json["Redundance"] = false;
                }
                // 是否主机
                XmlAttribute attrHost = cmNode.Attributes["redu_status"];
                // redu_status follows the same rule as redu_mode: "1" gives IsHost true, and any
                // other value or a missing attribute gives false.
                if (attrHost != null)
                {
                    string value = attrHost.Value;
                    json["IsHost"] = (value == "1");
                }
                else
                {
                    json["IsHost"] = false;
                }

                // Begin SYSTEM
                XmlNode systemNode = cmNode.SelectSingleNode("SYSTEM");
                // Without a SYSTEM child, none of the version, time, activation or serial-number
                // keys are written.
                if (systemNode != null)
                {
                    // 硬件/软件/软件时间
                    XmlNode versionNode = systemNode.SelectSingleNode("VERSION");
                    if (versionNode != null)
                    {
                        XmlAttribute attrHWVer = versionNode.Attributes["hw_ver"];
                        if (attrHWVer != null)
                        {
                            json["HardwareVersion"] = attrHWVer.Value;
                        }
                        XmlAttribute attrSWVer = versionNode.Attributes["sw_ver"];
                        if (attrSWVer != null)
                        {
                            json["SoftwareVersion"] = attrSWVer.Value;
                        }
                        XmlAttribute attrSWDate = versionNode.Attributes["sw_date"];
                        if (attrSWDate != null)
                        {
                            json["SoftwareBuildTime"] = attrSWDate.Value;
                        }
                    }

                    // 当前系统时间/运行时间
                    XmlNode timeNode = systemNode.SelectSingleNode("TIME");
                    if (timeNode != null)
                    {
                        XmlAttribute attrCurrentTime = timeNode.Attributes["cur_time"];
                        if (attrCurrentTime != null)
                        {
                            // Times are copied as raw attribute text, with no date parsing, so any
                            // format reaches the view unchanged.
                            json["CurrentTime"] = attrCurrentTime.Value;
                        }
                        XmlAttribute attrRunTime = timeNode.Attributes["run_time"];
                        if (attrRunTime != null)
                        {
                            json["RunTime"] = attrRunTime.Value;
                        }
                    }

                    // 激活状态 / 剩余时间
                    XmlNode activationNode = systemNode.SelectSingleNode("ACTIVATION");
                    if (activationNode != null)
                    {
                        XmlAttribute attrState = activationNode.Attributes["state"];
                        if (attrState != null)
                        {
                            json["State"] = attrState.Value;
                        }
                        XmlAttribute attrRemainDay = activationNode.Attributes["remain_day"];
                        if (attrRemainDay != null)
                        {
                            // RemainDay stays a string, and nothing here checks that it is
                            // numeric.
                            json["RemainDay"] = attrRemainDay.Value;
                        }
                    }

                    // CM SN 编码
                    XmlNode cmSNNode = systemNode.SelectSingleNode("SN");
                    if (cmSNNode != null)
                    {
                        XmlAttribute attrSerialNumber = cmSNNode.Attributes["sn_number"];
                        if (attrSerialNumber != null)
                        {
                            json["SerialNumber"] = attrSerialNumber.Value;
                        }
                    }
                }
                // End SYSTEM

                // Begin ARG
                XmlNode argNode = cmNode.SelectSingleNode("ARG");
                if (argNode != null)
                {
                    // NET网口列表
                    XmlNodeList netList = argNode.SelectNodes("NET");
                    // SelectNodes returns a list even when there is no NET child, so an empty list
                    // also passes this check and is handed to ETHService.
                    if (netList != null)
                    {
                        // Whatever the ETH reader returns for the NET elements is stored as
                        // ETHList unchanged.
                        json["ETHList"]= ETHService.ToView(netList);
                    }
                    // COM串口列表
                    XmlNodeList comList = argNode.SelectNodes("COM");
                    if (comList != null)
                    {
                        // COM elements go to the separate COM reader; if a CM has ARG but no
                        // COMService is set, this line throws.
                        json["COMList"] = COMService.ToView(comList);
                    }
                }
                // End ARG
            }
            // A null param throws at the first SelectSingleNode call, before any check runs.
            return json;
        }
    }
}
