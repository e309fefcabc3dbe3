/*
 * Builds a ListOfNodes element from a controller's JSON view. The root carries fixed header
 * attributes and one PNDriver element identified by PNId and PNVersion, with the interface
 * writer's nodes inside it. The slave writer's nodes follow as further children of the root. Its
 * shape follows ProfiNetCPUBXmlWriterImpl, but the slaves sit directly under the root rather than
 * inside a Devices element. Only PNId, PNVersion, InterfaceList and SlaveDeviceList are read.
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
    /// PROFINET C设备XML写入器
    /// </summary>
    [AppService(Name = "ProfiNetCPUCXmlWriter", Type = typeof(IProfiNetCPUCXmlWriter))]
    public class ProfiNetCPUCXmlWriterImpl : IProfiNetCPUCXmlWriter
    {
        /// <summary>
        /// Static logger shared by all instances; it is used only for the debug trace in ToNode.
        /// </summary>
        [AppLogger]
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET接口C设备XML写入器
        /// </summary>
        [AppResource("ProfiNetCPUInterfaceCXmlWriter")]
        public IProfiNetCPUInterfaceCXmlWriter InterfaceXmlWriter = null;

        /// <summary>
        /// PROFINET从设备C设备XML写入器
        /// </summary>
        [AppResource("ProfiNetSlaveDeviceCXmlWriter")]
        public IProfiNetSlaveDeviceCXmlWriter SlaveXmlWriter = null;

        #region IProfiNetCPUCXmlWriter接口实现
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
            
            // ListOfNodes节点
            XmlNode listOfNodesNode = doc.CreateElement("ListOfNodes");
            // ListOfNodesID属性
            XmlAttribute listOfNodesIDAttribute = doc.CreateAttribute("ListOfNodesID");
            // This literal matches the ListOfNodesRefID value that the B writer puts on
            // Configuration.
            listOfNodesIDAttribute.Value = "ListOfNodesID";
            listOfNodesNode.Attributes.Append(listOfNodesIDAttribute);
            // SchemaVersion属性
            XmlAttribute schemaVersionAttribute = doc.CreateAttribute("schemaVersion");
            schemaVersionAttribute.Value = "1.0";
            listOfNodesNode.Attributes.Append(schemaVersionAttribute);
            // xmlns属性
            XmlAttribute xmlnsAttribute = doc.CreateAttribute("xmlns");
            xmlnsAttribute.Value = "http://www.siemens.com/Automation/PNConfigLib/ListOfNodes";
            // The default namespace is set by adding an attribute literally named xmlns, as in the
            // B writer.
            listOfNodesNode.Attributes.Append(xmlnsAttribute);
            // xmlns:xsi属性
            XmlAttribute xmlnsXsiAttribute = doc.CreateAttribute("xmlns:xsi");
            xmlnsXsiAttribute.Value = "http://www.w3.org/2001/XMLSchema-instance";
            listOfNodesNode.Attributes.Append(xmlnsXsiAttribute);
            // xsi:schemaLocation属性
            XmlAttribute xsiSchemaLocationAttribute = doc.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            // The attribute is created in the xsi namespace so it serializes as
            // xsi:schemaLocation. Its value points at the relative path Xsd/ListOfNodes.xsd.
            xsiSchemaLocationAttribute.Value = "http://www.siemens.com/Automation/PNConfigLib/ListOfNodes Xsd/ListOfNodes.xsd ";
            listOfNodesNode.Attributes.Append(xsiSchemaLocationAttribute);
            // PNDriver节点
            XmlNode pnDriverNode = doc.CreateElement("PNDriver");
            // DeviceID属性
            String pnId = cpuJToken.Value<string>("PNId");
            // DeviceID takes PNId. A missing key gives null, and the attribute is still appended.
            XmlAttribute deviceIDAttribute = doc.CreateAttribute("DeviceID");
            deviceIDAttribute.Value = pnId;
            pnDriverNode.Attributes.Append(deviceIDAttribute);
            // DeviceVersion属性
            String pnVersion = cpuJToken.Value<string>("PNVersion");
            // DeviceVersion takes PNVersion under the same missing-key rule as DeviceID.
            XmlAttribute deviceVersionAttribute = doc.CreateAttribute("DeviceVersion");
            deviceVersionAttribute.Value = pnVersion;
            pnDriverNode.Attributes.Append(deviceVersionAttribute);
            // 设备接口列表
            JArray interfaceJArray = cpuJToken["InterfaceList"] as JArray;
            if (interfaceJArray != null && interfaceJArray.Count > 0)
            {
                // If the injected writer is ProfiNetCPUInterfaceCXmlWriterImpl, it returns null
                // instead of an empty list, and the null check below covers that case.
                List<XmlNode> interfaceNodeList = InterfaceXmlWriter.ToNode(doc, pnDriverNode, interfaceJArray);
                if (interfaceNodeList != null && interfaceNodeList.Count > 0)
                {
                    foreach (XmlNode node in interfaceNodeList)
                    {
                        pnDriverNode.AppendChild(node);
                    }
                }
            }
            // PNDriver is appended before slaves, so it is always the first child of ListOfNodes.
            listOfNodesNode.AppendChild(pnDriverNode);
            // 从设备列表
            JArray slaveDeviceJArray = cpuJToken["SlaveDeviceList"] as JArray;
            if (slaveDeviceJArray != null && slaveDeviceJArray.Count > 0)
            {
                // The slave nodes become direct children of ListOfNodes after PNDriver, in the
                // order they are returned.
                List<XmlNode> slaveDeviceNodeList = SlaveXmlWriter.ToNode(doc, listOfNodesNode, slaveDeviceJArray);
                if (slaveDeviceNodeList != null && slaveDeviceNodeList.Count > 0)
                {
                    foreach (XmlNode node in slaveDeviceNodeList)
                    {
                        listOfNodesNode.AppendChild(node);
                    }
                }
            }
            
            log.Debug("转化完成");
            // Returns the ListOfNodes root without attaching it anywhere.
            return listOfNodesNode;
        }
        #endregion
    }
}
