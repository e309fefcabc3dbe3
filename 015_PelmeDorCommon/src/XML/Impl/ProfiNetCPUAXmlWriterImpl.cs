/*
 * Builds the XML for one controller from its JSON view, in the reverse direction of
 * ProfiNetCPUAXmlReaderImpl.ToView. The result is a new ProfiNet element holding one CPU element.
 * The four scalar keys become CPU attributes, and the interface, ETH, port, real-time and slave
 * sections go to injected writers whose nodes are appended under CPU in that order. The ProfiNet
 * enable flag depends only on SlaveDeviceList. The method does not insert the result into
 * parentNode; it only returns the element, which doc creates but does not attach.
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
    /// PROFINET A设备XML写入器
    /// </summary>
    [AppService(Name = "ProfiNetCPUAXmlWriter", Type = typeof(IProfiNetCPUAXmlWriter))]
    public class ProfiNetCPUAXmlWriterImpl : IProfiNetCPUAXmlWriter
    {
        /// <summary>
        /// Static logger shared by all instances; it is used only for the debug trace at the start
        /// and end of ToView.
        /// </summary>
        [AppLogger]
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET接口A设备XML写入器
        /// </summary>
        [AppResource("ProfiNetCPUInterfaceAXmlWriter")]
        public IProfiNetCPUInterfaceAXmlWriter InterfaceXmlWriter = null;

        /// <summary>
        /// PROFINET网络端口A设备XML写入器
        /// </summary>
        [AppResource("ProfiNetCPUETHPortAXmlWriter")]
        public IProfiNetCPUETHPortAXmlWriter ETHXmlWriter = null;

        /// <summary>
        /// PROFINET端口A设备XML写入器
        /// </summary>
        [AppResource("ProfiNetCPUPortAXmlWriter")]
        public IProfiNetCPUPortAXmlWriter PortXmlWriter = null;

        /// <summary>
        /// PROFINET实时设置A设备XML写入器
        /// </summary>
        [AppResource("ProfiNetCPURealTimeSettingAXmlWriter")]
        public IProfiNetCPURealTimeSettingAXmlWriter SettingXmlWriter = null;

        /// <summary>
        /// PROFINET从设备A设备XML写入器
        /// </summary>
        [AppResource("ProfiNetSlaveDeviceAXmlWriter")]
        public IProfiNetSlaveDeviceAXmlWriter SlaveXmlWriter = null;

        #region IProfiNetCPUAXmlWriter接口实现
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
            // PROFINET节点
            XmlNode profinetNode = doc.CreateElement("ProfiNet");
            // 是否启用属性
            JArray slaveDeviceJArray = cpuJToken["SlaveDeviceList"] as JArray;
            // enable is "1" only when SlaveDeviceList is a JArray with at least one entry. A
            // missing key, a non-array value or an empty array all give "0". For example, two
            // slave entries give 1 and [] gives 0.
            XmlAttribute enableAttribute = doc.CreateAttribute("enable");
            if (slaveDeviceJArray != null && slaveDeviceJArray.Count > 0)
            {
                enableAttribute.Value = "1";
            }
            else
            {
                enableAttribute.Value = "0";
            }
            profinetNode.Attributes.Append(enableAttribute);
            // 控制器节点
            XmlNode cpuNode = doc.CreateElement("CPU");
            // PROFINET编号属性
            String pnId = cpuJToken.Value<string>("PNId");
            // Value<string> returns null when PNId is missing. The pn_id attribute is still
            // appended, and the same holds for the next three attributes, so CPU always carries
            // all four.
            XmlAttribute pnIdAttribute = doc.CreateAttribute("pn_id");
            pnIdAttribute.Value = pnId;
            cpuNode.Attributes.Append(pnIdAttribute);
            // PROFINET名称属性
            String pnName = cpuJToken.Value<string>("PNName");
            XmlAttribute pnNameAttribute = doc.CreateAttribute("pn_name");
            pnNameAttribute.Value = pnName;
            cpuNode.Attributes.Append(pnNameAttribute);
            // PROFINET版本属性
            String pnVersion = cpuJToken.Value<string>("PNVersion");
            XmlAttribute pnVersionAttribute = doc.CreateAttribute("pn_version");
            pnVersionAttribute.Value = pnVersion;
            cpuNode.Attributes.Append(pnVersionAttribute);
            // 名称属性
            String name = cpuJToken.Value<string>("Name");
            XmlAttribute nameAttribute = doc.CreateAttribute("name");
            nameAttribute.Value = name;
            cpuNode.Attributes.Append(nameAttribute);
            // 接口列表节点
            JArray interfaceJArray = cpuJToken["InterfaceList"] as JArray;
            // The as cast gives null when the key is missing or its value is not an array, so both
            // cases skip the interface writer.
            if (interfaceJArray != null && interfaceJArray.Count > 0)
            {
                // cpuNode is passed as the parent, but the returned nodes are appended here, in
                // list order.
                List<XmlNode> interfaceNodeList = InterfaceXmlWriter.ToNode(doc, cpuNode, interfaceJArray);
                if (interfaceNodeList != null && interfaceNodeList.Count > 0)
                {
                    foreach (XmlNode node in interfaceNodeList)
                    {
                        cpuNode.AppendChild(node);
                    }
                }
            }
            // 网络端口节点
            JToken ethJToken = cpuJToken["ETH"];
            // Only a missing key skips this branch. A key that is present with a JSON null value
            // yields a non-null JValue, and that value still reaches the ETH writer.
            if (ethJToken != null)
            {
                // If the injected writer is ProfiNetCPUETHPortAXmlWriterImpl, it always returns a
                // new ETH element, so this append happens whenever the ETH key exists.
                XmlNode ethNode = ETHXmlWriter.ToNode(doc, cpuNode, ethJToken);
                if (ethNode != null)
                {
                    cpuNode.AppendChild(ethNode);
                }
            }
            // 端口列表节点
            JArray portJArray = cpuJToken["PortList"] as JArray;
            if (portJArray != null && portJArray.Count > 0)
            {
                List<XmlNode> portNodeList = PortXmlWriter.ToNode(doc, cpuNode, portJArray);
                if (portNodeList != null && portNodeList.Count > 0)
                {
                    foreach (XmlNode node in portNodeList)
                    {
                        cpuNode.AppendChild(node);
                    }
                }
            }
            // 实时设置节点
            JToken settingJToken = cpuJToken["RealTimeSetting"];
            // RealTimeSetting follows the same missing-key rule as ETH.
            if (settingJToken != null)
            {
                XmlNode settingNode = SettingXmlWriter.ToNode(doc, cpuNode, settingJToken);
                if (settingNode != null)
                {
                    cpuNode.AppendChild(settingNode);
                }
            }
            // 从设备列表节点
            if (slaveDeviceJArray != null && slaveDeviceJArray.Count > 0)
            {
                // The slave writer reuses the slaveDeviceJArray that set the enable flag, so the
                // flag and the slave children come from the same array.
                List<XmlNode> slaveNodeList = SlaveXmlWriter.ToNode(doc, cpuNode, slaveDeviceJArray);
                if (slaveNodeList != null && slaveNodeList.Count > 0)
                {
                    foreach (XmlNode node in slaveNodeList)
                    {
                        cpuNode.AppendChild(node);
                    }
                }
            }
            // CPU is attached only after all its children are added, which gives ProfiNet exactly
            // one complete CPU child.
            profinetNode.AppendChild(cpuNode);

            log.Debug("转化完成");
            // The caller receives the ProfiNet wrapper, not the CPU element.
            return profinetNode;
        }
        #endregion
    }
}
