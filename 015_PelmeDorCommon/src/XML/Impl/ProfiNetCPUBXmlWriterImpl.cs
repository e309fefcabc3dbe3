/*
 * Builds a Configuration element from a controller's JSON view for an output layout that differs
 * from the A writer's. The root carries fixed header attributes and one Devices element. The first
 * child of Devices is a CentralDevice identified by PNId that holds the interface writer's nodes;
 * the slave writer's nodes follow as siblings of CentralDevice. Only PNId, InterfaceList and
 * SlaveDeviceList are read from the view.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET B设备XML写入器
    /// </summary>
    [AppService(Name = "ProfiNetCPUBXmlWriter", Type = typeof(IProfiNetCPUBXmlWriter))]
    public class ProfiNetCPUBXmlWriterImpl : IProfiNetCPUBXmlWriter
    {
        /// <summary>
        /// Static logger shared by all instances; it is used only for the debug trace in ToNode.
        /// </summary>
        [AppLogger]
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET接口B设备XML写入器
        /// </summary>
        [AppResource("ProfiNetCPUInterfaceBXmlWriter")]
        public IProfiNetCPUInterfaceBXmlWriter InterfaceXmlWriter = null;

        /// <summary>
        /// PROFINET从设备B设备XML写入器
        /// </summary>
        [AppResource("ProfiNetSlaveDeviceBXmlWriter")]
        public IProfiNetSlaveDeviceBXmlWriter SlaveXmlWriter = null;

        #region IProfiNetCPUBXmlWriter接口实现
        /// <summary>
        /// 将PROFINET控制器设备视图转化为PROFINET控制器设备节点
        /// </summary>
        /// <param name="doc">XML文档实例</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="cpuJToken">PROFINET控制器设备视图</param>
        /// <returns>PROFINET控制器设备节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken cpuJToken)
        {
            log.Debug("将PROFINET控制器设备视图转化为PROFINET控制器设备节点...");
            
            // 配置节点
            XmlNode configurationNode = doc.CreateElement("Configuration");
            // ConfigurationID属性
            XmlAttribute configurationIDAttribute = doc.CreateAttribute("ConfigurationID");
            // The header values are literals and are not taken from the view, so every call
            // produces the same Configuration attributes.
            configurationIDAttribute.Value = "ConfigurationID";
            configurationNode.Attributes.Append(configurationIDAttribute);
            // ConfigurationName属性
            XmlAttribute configurationNameAttribute = doc.CreateAttribute("ConfigurationName");
            configurationNameAttribute.Value = "ConfigurationID";
            configurationNode.Attributes.Append(configurationNameAttribute);
            // ListOfNodesRefID属性
            XmlAttribute listOfNodesRefIDAttribute = doc.CreateAttribute("ListOfNodesRefID");
            // This value is the same literal that ProfiNetCPUCXmlWriterImpl writes as
            // ListOfNodesID, so the two outputs carry matching values.
            listOfNodesRefIDAttribute.Value = "ListOfNodesID";
            configurationNode.Attributes.Append(listOfNodesRefIDAttribute);
            // SchemaVersion属性
            XmlAttribute schemaVersionAttribute = doc.CreateAttribute("schemaVersion");
            schemaVersionAttribute.Value = "1.0";
            configurationNode.Attributes.Append(schemaVersionAttribute);
            // xmlns属性
            XmlAttribute xmlnsAttribute = doc.CreateAttribute("xmlns");
            // The default namespace is set by adding an attribute literally named xmlns.
            xmlnsAttribute.Value = "http://www.siemens.com/Automation/PNConfigLib/Configuration";
            configurationNode.Attributes.Append(xmlnsAttribute);
            // xmlns:xsi属性
            XmlAttribute xmlnsXsiAttribute = doc.CreateAttribute("xmlns:xsi");
            xmlnsXsiAttribute.Value = "http://www.w3.org/2001/XMLSchema-instance";
            configurationNode.Attributes.Append(xmlnsXsiAttribute);
            // xsi:schemaLocation属性
            XmlAttribute xsiSchemaLocationAttribute = doc.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            // Creating the attribute in the XML Schema instance namespace with prefix xsi makes it
            // serialize as xsi:schemaLocation. Its value pairs a namespace with the relative
            // schema path Xsd/Configuration.xsd.
            xsiSchemaLocationAttribute.Value = "http://www.siemens.com/Automation/PNConfigLib/Configuration Xsd/Configuration.xsd ";
            configurationNode.Attributes.Append(xsiSchemaLocationAttribute);
            // 设备集合节点
            XmlNode devicesNode = doc.CreateElement("Devices");
            // 中央设备节点
            XmlNode centralDeviceNode = doc.CreateElement("CentralDevice");
            // DeviceRefID属性
            String pnId = cpuJToken.Value<string>("PNId");
            // DeviceRefID comes from PNId. A missing PNId gives null, and the attribute is still
            // appended.
            XmlAttribute deviceRefIDAttribute = doc.CreateAttribute("DeviceRefID");
            deviceRefIDAttribute.Value = pnId;
            centralDeviceNode.Attributes.Append(deviceRefIDAttribute);
            // 设备接口列表
            JArray interfaceJArray = cpuJToken["InterfaceList"] as JArray;
            if (interfaceJArray != null && interfaceJArray.Count > 0)
            {
                // Interface nodes are appended under CentralDevice in the order the injected
                // writer returns them. A null or empty result adds nothing.
                List<XmlNode> interfaceNodeList = InterfaceXmlWriter.ToNode(doc, centralDeviceNode, interfaceJArray);
                if (interfaceNodeList != null && interfaceNodeList.Count > 0)
                {
                    foreach (XmlNode node in interfaceNodeList)
                    {
                        centralDeviceNode.AppendChild(node);
                    }
                }
            }
            // CentralDevice is appended before slaves are processed, so it is always the first
            // child of Devices, even when there are no interfaces.
            devicesNode.AppendChild(centralDeviceNode);
            // 从设备列表
            JArray slaveDeviceJArray = cpuJToken["SlaveDeviceList"] as JArray;
            if (slaveDeviceJArray != null && slaveDeviceJArray.Count > 0)
            {
                // Slave nodes go under Devices next to CentralDevice, not inside it.
                List<XmlNode> slaveDeviceNodeList = SlaveXmlWriter.ToNode(doc, devicesNode, slaveDeviceJArray);
                if (slaveDeviceNodeList != null && slaveDeviceNodeList.Count > 0)
                {
                    foreach (XmlNode node in slaveDeviceNodeList)
                    {
                        devicesNode.AppendChild(node);
                    }
                }
            }
            // Devices is attached whether or not any slaves were added.
            configurationNode.AppendChild(devicesNode);

            log.Debug("转化完成");
            // Returns the Configuration root without inserting it into doc or parentNode.
            return configurationNode;
        }
        #endregion
    }
}
