/*
 * Rebuilds a controller's XML from its JSON view, the reverse of the controller reader. It creates
 * a detached Root_Node element and appends, in a fixed order: CPU (with any system variable nodes
 * inside it), OPC_UA, MQTT, ETH, CAN, COM, the MBS writer's node, LOC, SLAVE and user variable
 * nodes. Simple values are copied straight into attributes, and each nested section goes to an
 * injected writer. A section is written only when its JSON key is present and, for lists,
 * non-empty. The caller owns the returned node and must attach it.
 */
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.XML;

namespace PelmeDor.P500.XML.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using NLog;

    /// <summary>
    /// 控制器设备XML写入器实现类
    /// </summary>
    [AppService(Name = "CPUXmlWriter", Type = typeof(ICPUXmlWriter))]
    public class CPUXmlWriterImpl : ICPUXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Writers are filled through AppResource attributes. Each one is called only when its JSON
        /// section has data, so a view without, for example, UserVariableList never uses
        /// UserVariableListXmlWriter.
        /// </summary>
        [AppResource("SystemVariableXmlWriter")]
        public ISystemVariableXmlWriter SystemVariableXmlWriter;

        [AppResource("MQTTXmlWriter")]
        public IMQTTXmlWriter MQTTXmlWriter;

        [AppResource("CANPortXmlWriter")]
        public ICANPortXmlWriter CANXmlWriter;

        [AppResource("ETHPortXmlWriter")]
        public IETHPortXmlWriter ETHXmlWriter;

        [AppResource("COMPortXmlWriter")]
        public ICOMPortXmlWriter COMXmlWriter;

        [AppResource("MBSXmlWriter")]
        public IMBSXmlWriter MBSXmlWriter;

        [AppResource("LOCXmlWriter")]
        public ILOCXmlWriter LOCXmlWriter;

        [AppResource("SlaveDeviceXmlWriter")]
        public ISlaveDeviceXmlWriter SlaveXmlWriter;

        [AppResource("UserVariableListXmlWriter")]
        public IUserVariableListXmlWriter UserVariableListXmlWriter;

        /// <summary>
        /// 将控制器设备的视图转化为控制器设备在XML中控制器设备列表的节点
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="parentNode"></param>
        /// <param name="deviceJToken"></param>
        /// <returns></returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken)
        {
            log.Debug("将控制器设备视图转化为控制器设备节点...");
            // Root_Node only wraps the sections, and the reader expects these sections as direct
            // children of the node it is given.
            XmlNode deviceRootNode = doc.CreateElement("Root_Node");

            XmlNode cpuParamDevice = doc.CreateElement("CPU");

            #region 设备类型

            string deviceTypeCode = deviceJToken.Value<string>("DeviceType");
            XmlAttribute deviceTypeAttr = doc.CreateAttribute("type");
            deviceTypeAttr.Value = deviceTypeCode;
            cpuParamDevice.Attributes.Append(deviceTypeAttr);

            #endregion

            #region 控制器名

            string cpuName = deviceJToken.Value<string>("Name");
            XmlAttribute cpuNameAttr = doc.CreateAttribute("name");
            cpuNameAttr.Value = cpuName;
            cpuParamDevice.Attributes.Append(cpuNameAttr);

            #endregion

            #region 描述

            string description = deviceJToken.Value<string>("Description");
            XmlAttribute descriptionAttr = doc.CreateAttribute("description");
            // Description is the one CPU attribute given a default: a missing or null value is
            // written as an empty string, so the attribute is always present.
            if (description != null)
            {
                descriptionAttr.Value = description;
            }
            else
            {
                descriptionAttr.Value = "";
            }
            cpuParamDevice.Attributes.Append(descriptionAttr);

            #endregion

            #region 控制器系统变量

            // System variables go inside the CPU element, not under Root_Node, and are appended
            // before CPU itself is attached. The cast yields null when the key is missing or not
            // an array, which skips this section.
            JArray varJA = deviceJToken["SystemVariableList"] as JArray;
            if (varJA != null && varJA.Count > 0)
            {
                List<XmlNode> varNodeList = SystemVariableXmlWriter.ToNode(doc, cpuParamDevice, varJA);
                if (varNodeList != null && varNodeList.Count > 0)
                {
                    foreach (XmlNode node in varNodeList)
                    {
                        cpuParamDevice.AppendChild(node);
                    }
                }
            }

            #endregion

            // 添加到根节点下面
            deviceRootNode.AppendChild(cpuParamDevice);

            #region OPCUA

            // The OPC_UA element is written unconditionally. Its enable attribute is stored as "1"
            // or "0", matching the reader, which treats only "1" as on.
            bool opcuaEnable = deviceJToken.Value<bool>("OPCUAEnable");

            XmlNode opcuaParamDevice = doc.CreateElement("OPC_UA");
            // 开启OPCUA
            XmlAttribute opcencryAttr = doc.CreateAttribute("enable");
            opcencryAttr.Value = opcuaEnable ? "1" : "0";
            opcuaParamDevice.Attributes.Append(opcencryAttr);
            // 端口
            string portText = deviceJToken.Value<string>("OPCUAPort");
            XmlAttribute portAttr = doc.CreateAttribute("port");
            // The port string is copied unchecked, in the same way the reader keeps it as text.
            portAttr.Value = portText;
            opcuaParamDevice.Attributes.Append(portAttr);

            // 添加到根节点下面
            deviceRootNode.AppendChild(opcuaParamDevice);

            #endregion

            #region MQTT

            // MQTT配置
            JToken subMqttView = deviceJToken["MQTT"];
            // MQTT and MBS are single objects, so the key being present is enough to write them; a
            // null node from their writer is skipped.
            if (subMqttView != null)
            {
                XmlNode subMqttNode = MQTTXmlWriter.ToNode(doc, deviceRootNode, subMqttView);
                if (subMqttNode != null)
                {
                    deviceRootNode.AppendChild(subMqttNode);
                }
            }

            #endregion

            // One variable is reused for each list section, and every section reassigns it before
            // use, so no value carries over from one section to the next.
            JArray list;

            #region 以太网

            // 以太网配置
            list = deviceJToken["ETHList"] as JArray;
            // An array with no items writes no ETH element at all, and so does a missing key.
            if (list != null && list.Count > 0)
            {
                List<XmlNode> subEthNodeList = ETHXmlWriter.ToNode(doc, deviceRootNode, list);
                if (subEthNodeList != null && subEthNodeList.Count > 0)
                {
                    foreach (XmlNode node in subEthNodeList)
                    {
                        deviceRootNode.AppendChild(node);
                    }
                }
            }

            #endregion

            #region CAN

            // CAN配置
            list = deviceJToken["CANList"] as JArray;
            if (list != null && list.Count > 0)
            {
                // The CAN writer returns one node per array item in array order, so CAN elements
                // appear in the same order as in CANList.
                List<XmlNode> subCanNodeList = CANXmlWriter.ToNode(doc, deviceRootNode, list);
                if (subCanNodeList != null && subCanNodeList.Count > 0)
                {
                    foreach (XmlNode node in subCanNodeList)
                    {
                        deviceRootNode.AppendChild(node);
                    }
                }
            }

            #endregion

            #region 串口

            // 串口配置
            list = deviceJToken["COMList"] as JArray;
            if (list != null && list.Count > 0)
            {
                List<XmlNode> subComNodeList = COMXmlWriter.ToNode(doc, deviceRootNode, list);
                if (subComNodeList != null && subComNodeList.Count > 0)
                {
                    foreach (XmlNode node in subComNodeList)
                    {
                        deviceRootNode.AppendChild(node);
                    }
                }
            }

            #endregion

            #region Modbus从站

            // MBS配置
            JToken subMBSView = deviceJToken["MBS"];
            if (subMBSView != null)
            {
                XmlNode subMBSNode = MBSXmlWriter.ToNode(doc, deviceRootNode, subMBSView);
                if (subMBSNode != null)
                {
                    deviceRootNode.AppendChild(subMBSNode);
                }
            }

            #endregion

            #region 通道控制器

            // 通道控制器列表
            list = deviceJToken["LOCList"] as JArray;
            if (list != null && list.Count > 0)
            {
                List<XmlNode> locNodeList = LOCXmlWriter.ToNode(doc, deviceRootNode, list);
                if (locNodeList != null && locNodeList.Count > 0)
                {
                    foreach (XmlNode node in locNodeList)
                    {
                        deviceRootNode.AppendChild(node);
                    }
                }
            }

            #endregion

            #region 从站

            // 从站列表
            list = deviceJToken["SlaveList"] as JArray;
            if (list != null && list.Count > 0)
            {
                List<XmlNode> slaveNodeList = SlaveXmlWriter.ToNode(doc, deviceRootNode, list);
                if (slaveNodeList != null && slaveNodeList.Count > 0)
                {
                    foreach (XmlNode node in slaveNodeList)
                    {
                        deviceRootNode.AppendChild(node);
                    }
                }
            }

            #endregion

            #region 用户变量

            // 用户变量
            JToken userVariableListJToken = deviceJToken["UserVariableList"];
            // UserVariableList is passed to its writer as any token, not cast to an array, and the
            // single node it returns is appended last.
            if (userVariableListJToken != null)
            {
                XmlNode userVariableListXmlNode = UserVariableListXmlWriter.ToNode(doc, deviceRootNode, userVariableListJToken);
                if (userVariableListXmlNode != null)
                {
                    deviceRootNode.AppendChild(userVariableListXmlNode);
                }
            }

            #endregion


            log.Debug("转化完成");
            // The returned node belongs to doc but has no parent yet.
            return deviceRootNode;
        }

    }
}
