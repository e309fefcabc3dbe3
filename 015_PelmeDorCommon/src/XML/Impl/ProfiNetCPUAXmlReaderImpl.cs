/*
 * Turns one controller XML element into a JSON view object. The pn_id, pn_name, pn_version and
 * name attributes are copied as strings. The Interface, ETH, Port, RealTimeSetting and Slave
 * children are each handed to an injected reader, and the result is stored under its own key. The
 * five reader fields start as null and are expected to be set through their AppResource names; if
 * a field is still null when its child element exists, ToView throws NullReferenceException. A
 * section key is added only when its reader returns something non-empty, so a missing section
 * leaves no key at all rather than an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET A设备XML读取器
    /// </summary>
    [AppService(Name = "ProfiNetCPUAXmlReader", Type = typeof(IProfiNetCPUAXmlReader))]
    public class ProfiNetCPUAXmlReaderImpl : IProfiNetCPUAXmlReader
    {
        /// <summary>
        /// Static logger shared by all instances; it is used only for the debug trace at the start
        /// and end of ToView.
        /// </summary>
        [AppLogger]
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET接口A设备XML读取器
        /// </summary>
        [AppResource("ProfiNetCPUInterfaceAXmlReader")]
        public IProfiNetCPUInterfaceAXmlReader InterfaceXmlReader = null;

        /// <summary>
        /// PROFINET网络端口A设备XML读取器
        /// </summary>
        [AppResource("ProfiNetCPUETHPortAXmlReader")]
        public IProfiNetCPUETHPortAXmlReader ETHXmlReader = null;

        /// <summary>
        /// PROFINET端口A设备XML读取器
        /// </summary>
        [AppResource("ProfiNetCPUPortAXmlReader")]
        public IProfiNetCPUPortAXmlReader PortXmlReader = null;

        /// <summary>
        /// PROFINET实时设置A设备XML读取器
        /// </summary>
        [AppResource("ProfiNetCPURealTimeSettingAXmlReader")]
        public IProfiNetCPURealTimeSettingAXmlReader SettingXmlReader = null;

        /// <summary>
        /// PROFINET从设备A设备XML读取器
        /// </summary>
        [AppResource("ProfiNetSlaveDeviceAXmlReader")]
        public IProfiNetSlaveDeviceAXmlReader SlaveXmlReader = null;

        #region IProfiNetCPUXmlReader接口实现
        /// <summary>
        /// 将PROFINET控制器设备节点转化为PROFINET控制器设备视图
        /// </summary>
        /// <param name="cpuNode">PROFINET控制器设备节点</param>
        /// <returns>PROFINET控制器设备视图</returns>
        public JToken ToView(XmlNode cpuNode)
        {
            log.Debug("将PROFINET控制器设备节点转化为PROFINET控制哎设备视图...");
            JToken cpuJToken = new JObject();

            // PROFINET编号
            String pn_id = null;
            // The Attributes indexer returns null for a missing attribute, so a missing pn_id
            // gives a null PNId rather than an exception. The next three attributes follow the
            // same pattern.
            XmlAttribute pn_idAttribute = cpuNode.Attributes["pn_id"];
            if (pn_idAttribute != null)
            {
                pn_id = pn_idAttribute.Value;
            }
            // The key is written even when the value is null, so the view always has PNId, PNName,
            // PNVersion and Name, with a JSON null value where the attribute was missing.
            cpuJToken["PNId"] = pn_id;

            // PROFINET名称
            String pn_name = null;
            XmlAttribute pn_nameAttribute = cpuNode.Attributes["pn_name"];
            if (pn_nameAttribute != null)
            {
                pn_name = pn_nameAttribute.Value;
            }
            cpuJToken["PNName"] = pn_name;

            // PROFINET版本
            String pn_version = null;
            XmlAttribute pn_versionAttribute = cpuNode.Attributes["pn_version"];
            if (pn_versionAttribute != null)
            {
                pn_version = pn_versionAttribute.Value;
            }
            cpuJToken["PNVersion"] = pn_version;

            // 名称
            String name = null;
            XmlAttribute nameAttribute = cpuNode.Attributes["name"];
            if (nameAttribute != null)
            {
                name = nameAttribute.Value;
            }
            cpuJToken["Name"] = name;

            // 设备接口列表
            XmlNodeList interfaceNodeList = cpuNode.SelectNodes("Interface");
            // SelectNodes with a bare name matches only direct children named Interface, in
            // document order. The Count check skips the reader call when there are none.
            if (interfaceNodeList != null && interfaceNodeList.Count > 0)
            {
                // The interface reader converts the whole list in one call. A null or empty result
                // leaves InterfaceList absent, which the A writer handles the same way as an empty
                // list.
                JArray interfaceJArray = InterfaceXmlReader.ToView(interfaceNodeList);
                if (interfaceJArray != null && interfaceJArray.Count > 0)
                {
                    cpuJToken["InterfaceList"] = interfaceJArray;
                }
            }

            // 以太网端口
            XmlNode ethNode = cpuNode.SelectSingleNode("ETH");
            // SelectSingleNode takes only the first ETH child, so any further ETH elements are
            // ignored.
            if (ethNode != null)
            {
                // If the injected reader is ProfiNetCPUETHPortAXmlReaderImpl, it always returns an
                // object with four keys, so ETH is set whenever the element exists.
                JToken ethJToken = ETHXmlReader.ToView(ethNode);
                if (ethJToken != null)
                {
                    cpuJToken["ETH"] = ethJToken;
                }
            }

            // 设备端口列表
            XmlNodeList portNodeList = cpuNode.SelectNodes("Port");
            if (portNodeList != null && portNodeList.Count > 0)
            {
                JArray portJArray = PortXmlReader.ToView(portNodeList);
                if (portJArray != null && portJArray.Count > 0)
                {
                    cpuJToken["PortList"] = portJArray;
                }
            }

            // 实时设置
            XmlNode settingNode = cpuNode.SelectSingleNode("RealTimeSetting");
            // Like ETH, only the first RealTimeSetting child is read.
            if (settingNode != null)
            {
                JToken settingNodeJToken = SettingXmlReader.ToView(settingNode);
                if (settingNodeJToken != null)
                {
                    cpuJToken["RealTimeSetting"] = settingNodeJToken;
                }
            }

            // 设备从机列表
            XmlNodeList slaveNodeList = cpuNode.SelectNodes("Slave");
            // Slave children end up in SlaveDeviceList. The A writer derives its enable flag only
            // from whether this list is non-empty, so reading a node with no Slave children and
            // writing it back produces enable 0.
            if (slaveNodeList != null && slaveNodeList.Count > 0)
            {
                JArray slaveJArray = SlaveXmlReader.ToView(slaveNodeList);
                if (slaveJArray != null && slaveJArray.Count > 0)
                {
                    cpuJToken["SlaveDeviceList"] = slaveJArray;
                }
            }

            log.Debug("转化完成");
            // Callers index the returned JObject by the key names above, which must match the
            // names the A writer reads.
            return cpuJToken;
        }
        #endregion
    }
}
