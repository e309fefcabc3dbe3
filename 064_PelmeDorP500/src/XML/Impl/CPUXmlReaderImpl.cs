/*
 * Builds one JSON view of a controller from the XML node that holds its settings as child
 * elements. CPU attributes and the OPC_UA enable and port values become flat keys. The MQTT, ETH,
 * CAN, COM, MB_SLAVE, LOC and SLAVE children are handed to injected sub-readers, and their results
 * are stored under MQTT, ETHList, CANList, COMList, MBS, LOCList and SlaveList. A section key is
 * added only when its node exists and the sub-reader returns something non-empty, so consumers
 * must treat those keys as optional. Missing nodes or attributes are logged as warnings and
 * skipped.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.XML;

namespace PelmeDor.P500.XML.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using NLog;

    /// <summary>
    /// 控制器设备XML读取器实现类
    /// </summary>
    [AppService(Name = "CPUXmlReader", Type = typeof(ICPUXmlReader))]
    public class CPUXmlReaderImpl : ICPUXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Sub-readers are filled through AppResource attributes. Each one is called only when its
        /// node is present, so a document without, for example, MQTT never touches MQTTXmlReader.
        /// </summary>
        [AppResource("MQTTXmlReader")]
        public IMQTTXmlReader MQTTXmlReader;

        [AppResource("CANPortXmlReader")]
        public ICANPortXmlReader CANXmlReader;

        [AppResource("ETHPortXmlReader")]
        public IETHPortXmlReader ETHXmlReader;

        [AppResource("COMPortXmlReader")]
        public ICOMPortXmlReader COMXmlReader;

        [AppResource("MBSXmlReader")]
        public IMBSXmlReader MBSXmlReader;

        [AppResource("LOCXmlReader")]
        public ILOCXmlReader LOCXmlReader;

        [AppResource("SlaveDeviceXmlReader")]
        public ISlaveDeviceXmlReader SlaveXmlReader;

        /// <summary>
        /// 将XML中控制器设备的节点，转化为相对应的视图
        /// </summary>
        /// <returns></returns>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将控制器设备节点转化为控制器设备视图...");
            JToken result = new JObject();

            // 参数
            XmlNode cpuNode = param.SelectSingleNode("CPU");
            // SelectSingleNode with a bare name matches only direct children of param, and it
            // takes the first CPU element if there are several.
            if (cpuNode != null)
            {
                // 设备类型
                string deviceTypeText = null;
                XmlAttribute typeAttr = cpuNode.Attributes["type"];
                if (typeAttr != null)
                {
                    deviceTypeText = typeAttr.Value;
                }
                else
                {
                    log.Warn("无法CPU参数节点的type属性");
                }
                // If the node exists but lacks an attribute, the key still appears with a null
                // value. If the CPU node itself is missing, none of DeviceType, Name or
                // Description is written.
                result["DeviceType"] = deviceTypeText;

                // 控制器名
                string cpuNameText = null;
                XmlAttribute nameAttr = cpuNode.Attributes["name"];
                if (nameAttr != null)
                {
                    cpuNameText = nameAttr.Value;
                }
                else
                {
                    log.Warn("无法CPU参数节点的name属性");
                }
                result["Name"] = cpuNameText;

                // 描述
                string descriptionText = null;
                XmlAttribute descriptionAttr = cpuNode.Attributes["description"];
                if (descriptionAttr != null)
                {
                    descriptionText = descriptionAttr.Value;
                }
                else
                {
                    log.Warn("无法CPU参数节点的description属性");
                }
                result["Description"] = descriptionText;
            }
            else
            {
                log.Warn("无法获取CPU节点");
            }

            // OPCUA
            XmlNode opcuaNode = param.SelectSingleNode("OPC_UA");
            if (opcuaNode != null)
            {
                #region OPCUA启动状态

                bool opcuaEnable = false;

                XmlAttribute enableAttr = opcuaNode.Attributes["enable"];
                if (enableAttr != null)
                {
                    string opcuaEnableText = enableAttr.Value;

                    // 转化数据
                    if (opcuaEnableText != null && opcuaEnableText.Length > 0)
                    {
                        // Only "1" enables OPC UA; any other non-empty value, such as "0" or
                        // "true", gives false. An empty or missing attribute also leaves false,
                        // but it logs a warning.
                        if (opcuaEnableText == "1")
                        {
                            opcuaEnable = true;
                        }
                        else
                        {
                            opcuaEnable = false;
                        }
                    }
                    else
                    {
                        log.Warn("无法获取OPCUA节点的enable属性的值字符串");
                    }
                }
                else
                {
                    log.Warn("无法获取OPCUA节点的enable属性");
                }
                // OPCUAEnable is set whenever the OPC_UA node exists, even if its enable attribute
                // was missing.
                result["OPCUAEnable"] = opcuaEnable;

                #endregion

                #region OPCUA端口

                string opcuaPortText = null;
                XmlAttribute portAttr = opcuaNode.Attributes["port"];
                if (portAttr != null)
                {
                    opcuaPortText = portAttr.Value;
                }
                else
                {
                    log.Warn("无法获取OPCUA节点的port属性");
                }
                // The port stays as text with no range or number check, so "4840" and "abc" are
                // both copied as they are.
                result["OPCUAPort"] = opcuaPortText;
                #endregion

            }
            else
            { // OPCUA信息
                log.Warn("无法获取OPCUA节点");
            }
            // MQTT参数
            XmlNode mqttNode = param.SelectSingleNode("MQTT");
            if (mqttNode != null)
            {
                // A null view from the MQTT reader leaves the MQTT key out.
                JToken mqttView = MQTTXmlReader.ToView(mqttNode);
                if (mqttView != null)
                {
                    result["MQTT"] = mqttView;
                }
            }
            else
            { // MQTT信息
                log.Warn("无法获取MQTT节点");
            }
            // 网络端口列表参数
            XmlNodeList ethList = param.SelectNodes("ETH");
            // All matching ETH children are passed together in document order, so the sub-reader
            // sees them as they appear in the file.
            if (ethList != null && ethList.Count > 0)
            {
                JArray ethJa = ETHXmlReader.ToView(ethList);
                if (ethJa != null && ethJa.Count > 0)
                {
                    result["ETHList"] = ethJa;
                }
            }
            else
            {
                log.Warn("无法获取网络端口节点列表");
            }
            // CAN端口列表参数
            XmlNodeList canList = param.SelectNodes("CAN");
            if (canList != null && canList.Count > 0)
            {
                // The CAN reader yields one view per node, and null only for no nodes, so CANList
                // holds exactly as many items as there are CAN elements.
                JArray canJa = CANXmlReader.ToView(canList);
                if (canJa != null && canJa.Count > 0)
                {
                    result["CANList"] = canJa;
                }
            }
            else
            {
                log.Warn("无法获取CAN端口节点列表");
            }
            // 串行端口列表参数
            XmlNodeList comList = param.SelectNodes("COM");
            if (comList != null && comList.Count > 0)
            {
                JArray comJa = COMXmlReader.ToView(comList);
                if (comJa != null && comJa.Count > 0)
                {
                    result["COMList"] = comJa;
                }
            }
            else
            { // 串行通讯资源列表信息
                log.Warn("无法获取串行端口节点列表");
            }
            // Modbus从站参数
            XmlNode mbsNode = param.SelectSingleNode("MB_SLAVE");
            // A missing MB_SLAVE node is skipped without a warning, unlike the other sections.
            if (mbsNode != null)
            {
                JToken mbsView = MBSXmlReader.ToView(mbsNode);
                if (mbsView != null)
                {
                    result["MBS"] = mbsView;
                }
            }
            // 通道控制器列表参数
            XmlNodeList locList = param.SelectNodes("LOC");
            if (locList != null && locList.Count > 0)
            {
                // The LOC and SLAVE lists follow the same pattern: the key is written only for a
                // non-null, non-empty array.
                JArray locJa = LOCXmlReader.ToView(locList);
                if (locJa != null && locJa.Count > 0)
                {
                    result["LOCList"] = locJa;
                }
            }
            else
            {
                log.Warn("无法获取通道控制器节点列表");
            }
            // 从站设备列表参数
            XmlNodeList slaveList = param.SelectNodes("SLAVE");
            if (slaveList != null && slaveList.Count > 0)
            {
                JArray slaveJa = SlaveXmlReader.ToView(slaveList);
                if (slaveJa != null && slaveJa.Count > 0)
                {
                    result["SlaveList"] = slaveJa;
                }
            }
            else
            {
                log.Warn("无法获取通道控制器节点列表");
            }

            log.Debug("转化完成");
            // The result is never null; with no recognised children it is an empty JSON object.
            return result;
        }

    }
}
