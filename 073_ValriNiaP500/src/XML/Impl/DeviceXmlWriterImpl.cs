/*
 * Builds a new Root_Node element from a device view, with its children in a fixed order. A MODULE
 * element comes first for CI510 devices, then the Ethernet port elements, the system element and,
 * for CI510, the slave element. Child writers receive the new Root_Node as their parent node, and
 * the finished element is returned unattached for the caller to place. The device type decides the
 * CI510-only parts and falls back to PU510 when the view has none.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.XML;

namespace ValriNia.P500.XML.Impl
{
    [AppService(Name = "DeviceXmlWriter", Type = typeof(IDeviceXmlWriter))]
    public class DeviceXmlWriterImpl : IDeviceXmlWriter
    {
        /// <summary>
        /// ETH节点操作对象
        /// </summary>
        [AppResource("ETHPortXmlWriter")]
        public IETHPortXmlWriter ETHXmlWriter;
        /// <summary>
        /// System节点操作对象
        /// </summary>
        [AppResource("SystemXmlWriter")]
        public ISystemXmlWriter SystemXmlWriter;
        /// <summary>
        /// CI510从站节点写入对象
        /// </summary>
        [AppResource("CI510SlaveXmlWriter")]
        public ICI510SlaveXmlWriter CI510SlaveXmlWriter;
        // 日志记录对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将设备视图转化为设备节点
        /// </summary>
        /// <param name="doc">配置文件XML文档对象</param>
        /// <param name="parentNode">设备节点的父节点对象</param>
        /// <param name="deviceJToken">设备视图</param>
        /// <returns>设备节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken)
        {
            log.Debug("将设备视图转化为设备节点...");
            // 1. 创建一个设备参数配置节点对象
            XmlNode dataNode = doc.CreateElement("Root_Node");

            // 2. 获取设备类型，CI510时创建模块节点
            string devicetType = "PU510";
            string type = deviceJToken.Value<string>("DeviceType");
            // Both a missing DeviceType key and an empty string keep the PU510 default. For
            // example, DeviceType CI510 adds MODULE and SLAVE, while an absent DeviceType adds
            // neither.
            if (!string.IsNullOrEmpty(type))
            {
                devicetType = type;
            }

            //----------------------- 2.1. 创建MODULE节点 ---------------------------
            if (devicetType == "CI510")
            {
                XmlNode moduleNode = doc.CreateElement("MODULE");

                XmlAttribute typeAttri = doc.CreateAttribute("model");
                typeAttri.Value = devicetType;
                moduleNode.Attributes.Append(typeAttri);

                string name = "CI510";
                string devName = deviceJToken.Value<string>("Name");
                // The MODULE name falls back to CI510 when the view's Name is missing or empty, so
                // the name attribute is never blank.
                if (!string.IsNullOrEmpty(devName))
                {
                    name = devName;
                }

                XmlAttribute nameAttri = doc.CreateAttribute("name");
                nameAttri.Value = name;
                moduleNode.Attributes.Append(nameAttri);

                // Appended first so MODULE stays ahead of the port and system children.
                dataNode.AppendChild(moduleNode);
            }

            //----------------------- 3. CPU节点 ---------------------------

            // ----------- 3.1. CPU节点 --------------

            // 3.1.1. 获取HA正在使用的以太网端口参数配置序列
            JArray cpuEthJArray = deviceJToken["ETHList"] as JArray;
            if (cpuEthJArray != null && cpuEthJArray.Count > 0)
            {
                // 3.1.2. 将端口视图集合转化为端口节点集合
                List<XmlNode> cpuEthList = ETHXmlWriter.ToNode(doc, dataNode, cpuEthJArray);
                if (cpuEthList != null && cpuEthList.Count > 0)
                {
                    // 3.1.3. 将参数配置后的端口节点添加到CPU节点
                    foreach (XmlNode portNode in cpuEthList)
                    {
                        // Port elements go straight under Root_Node, in the order the writer
                        // returned them.
                        dataNode.AppendChild(portNode);
                    }
                }
            }
            else
            {
                log.Warn("未能获取保存网络端口参数配置的列表");
            }

            // 3.3. 系统信息节点（若Enable为True，其数据库节点的信息为空则不保存到配置文件）
            XmlNode sysDataNode = SystemXmlWriter.ToNode(doc, dataNode, deviceJToken);
            // The system writer receives the whole device view rather than a sub-object, and a
            // null result leaves the system element out.
            if (sysDataNode != null)
            {
                dataNode.AppendChild(sysDataNode);
            }

            // 3.4. CI510时，创建从站节点
            if (devicetType == "CI510")
            {
                // Indexing a JObject by a missing key gives null, so the slave writer is called
                // with null when the view has no SLAVE entry.
                JToken slaveJToken = deviceJToken["SLAVE"];
                XmlNode slaveNode = CI510SlaveXmlWriter.ToNode(doc, dataNode, slaveJToken);
                if (slaveNode != null)
                {
                    dataNode.AppendChild(slaveNode);
                }
            }

            log.Debug("转化完成");
            // 4. 返回配置节点XML对象
            return dataNode;
        }
    }
}
