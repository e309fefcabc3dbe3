/*
 * Writes an ETH JSON view as an EthernetAddresses element for the B layout.
 * IPProtocol/SetInTheProject carries the IP address, mask and gateway as attributes.
 * PROFINETDeviceName/PNDeviceName carries the device name as element text.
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
    /// PROFINET网络端口B设备XML写入器
    /// </summary>
    [AppService(Name = "ProfiNetCPUETHPortBXmlWriter", Type = typeof(IProfiNetCPUETHPortBXmlWriter))]
    public class ProfiNetCPUETHPortBXmlWriterImpl : IProfiNetCPUETHPortBXmlWriter
    {
        /// <summary>
        /// Static logger shared by all instances; it is used only for the debug trace in ToNode.
        /// </summary>
        [AppLogger]
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IProfiNetCPUETHPortBXmlWriter接口实现
        /// <summary>
        /// 将PROFINET控制器设备网络端口视图转化为PROFINET控制器设备网络端口节点
        /// </summary>
        /// <param name="doc">XML文档实例</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="portJToken">PROFINET控制器设备网络端口视图</param>
        /// <returns>PROFINET控制器设备网络端口节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken)
        {
            log.Debug("将PROFINET控制器设备网络端口视图转化为PROFINET控制器设备网络端口节点...");
            // EthernetAddresses节点
            XmlNode ethernetAddressesNode = doc.CreateElement("EthernetAddresses");
            String ip = portJToken.Value<string>("IPAddress");
            String subNetMask = portJToken.Value<string>("SubNetMask");
            String gateway = portJToken.Value<string>("Gateway");
            // PNName is read from this port token too, but the ETH A reader does not produce that
            // key.
            String pnName = portJToken.Value<string>("PNName");
            bool syncNetCardAddr = portJToken.Value<bool>("SyncNetCardAddr");
            // IPProtocol节点
            XmlNode ipProtocolNode = doc.CreateElement("IPProtocol");
            // SetInTheProject节点
            XmlNode setInTheProjectNode = doc.CreateElement("SetInTheProject");
            // IPAddress属性
            XmlAttribute ipAddressAttribute = doc.CreateAttribute("IPAddress");
            // The view keys are renamed on output: SubNetMask is written as SubnetMask and Gateway
            // as RouterAddress.
            ipAddressAttribute.Value = ip;
            setInTheProjectNode.Attributes.Append(ipAddressAttribute);
            // SubnetMask属性
            XmlAttribute subnetMaskAttribute = doc.CreateAttribute("SubnetMask");
            subnetMaskAttribute.Value = subNetMask;
            setInTheProjectNode.Attributes.Append(subnetMaskAttribute);
            // RouterAddress属性
            XmlAttribute routerAddressAttribute = doc.CreateAttribute("RouterAddress");
            routerAddressAttribute.Value = gateway;
            setInTheProjectNode.Attributes.Append(routerAddressAttribute);
            // SetInTheProject is placed inside IPProtocol before IPProtocol is attached, which
            // produces the path EthernetAddresses/IPProtocol/SetInTheProject.
            ipProtocolNode.AppendChild(setInTheProjectNode);
            ethernetAddressesNode.AppendChild(ipProtocolNode);
            // PROFINETDeviceName节点
            XmlNode profinetDeviceNameNode = doc.CreateElement("PROFINETDeviceName");
            // PNDeviceName节点
            XmlNode pnDeviceNameNode = doc.CreateElement("PNDeviceName");
            // The device name is written as text content rather than as an attribute.
            pnDeviceNameNode.InnerText = pnName;
            profinetDeviceNameNode.AppendChild(pnDeviceNameNode);
            ethernetAddressesNode.AppendChild(profinetDeviceNameNode);

            log.Debug("转化完成");
            // The element is returned with its two children in order, IPProtocol then
            // PROFINETDeviceName.
            return ethernetAddressesNode;
        }
        #endregion
    }
}
