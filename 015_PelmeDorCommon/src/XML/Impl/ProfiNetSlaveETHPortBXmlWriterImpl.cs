/*
 * Builds a detached EthernetAddresses element from a JSON port view. The address data sits two
 * levels down, and a device-name block is added beside it. The result is EthernetAddresses >
 * IPProtocol > SetInTheProject, which holds the IPAddress and SubnetMask attributes, followed by
 * PROFINETDeviceName, which has a DeviceNumber attribute and a PNDeviceName text child.
 * ProfiNetSlaveInterfaceBXmlWriterImpl calls this through its ETHPortXMlWriter field and appends
 * the returned element under DecentralDeviceInterface.
 */
using System;
using System.Linq;
using System.Xml;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
	/// PROFINET从站网络端口XML写入器实现
	/// </summary>
    [AppService(Name = "ProfiNetSlaveETHPortBXmlWriter", Type = typeof(PelmeDor.Common.XML.IProfiNetSlaveETHPortBXmlWriter))]
    public class ProfiNetSlaveETHPortBXmlWriterImpl : PelmeDor.Common.XML.IProfiNetSlaveETHPortBXmlWriter
    {
        /// <summary>
		/// 将PROFINET从站网络端口视图转化为PROFINET从站网络端口节点
		/// </summary>
		/// <param name="doc">XML文档</param>
		/// <param name="parentNode">父节点</param>
		/// <param name="portJToken">PROFINET从站网络端口视图</param>
		/// <returns>PROFINET从站网络端口节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, Newtonsoft.Json.Linq.JToken portJToken)
        {
            
            //日志
            log.Debug("将PROFINET从站网络端口视图转化为PROFINET从站网络端口节点...");


            //以太网地址节点
            XmlNode ethNode = doc.CreateElement("EthernetAddresses");

            //IP协议节点
            XmlNode ipNode = doc.CreateElement("IPProtocol");

            //托管信息
            XmlNode setNode = doc.CreateElement("SetInTheProject");

            //IP地址
            String ipStr = portJToken.Value<String>("IPAddress");
            // Both address attributes go on the innermost SetInTheProject node, not on
            // EthernetAddresses itself.
            XmlAttribute ipAttr = doc.CreateAttribute("IPAddress");
            ipAttr.Value = ipStr;
            setNode.Attributes.Append(ipAttr);

            //子网掩码
            String subStr = portJToken.Value<String>("SubNetMask");
            XmlAttribute subAttr = doc.CreateAttribute("SubnetMask");
            subAttr.Value = subStr;
            setNode.Attributes.Append(subAttr);

            //将托管信息节点增加到IP协议节点内
            ipNode.AppendChild(setNode);

            //将IP协议节点增加到以太网地址节点内
            ethNode.AppendChild(ipNode);

            //PN设备名称节点
            XmlNode devNode = doc.CreateElement("PROFINETDeviceName");

            //槽位号
            String posStr = portJToken.Value<String>("PositionName");
            // DeviceNumber takes the view's PositionName value, so PositionName "3" yields
            // DeviceNumber="3".
            XmlAttribute devAttr = doc.CreateAttribute("DeviceNumber");
            devAttr.Value = posStr;
            devNode.Attributes.Append(devAttr);

            //PN名称
            String nameStr = portJToken.Value<String>("PNName");
            XmlNode nameNode = doc.CreateElement("PNDeviceName");
            // The PN name is written as element text, not as an attribute. InnerText escapes
            // markup characters such as < and &.
            nameNode.InnerText = nameStr;
            devNode.AppendChild(nameNode);

            //将PN设备名称节点增加到以太网地址节点内
            ethNode.AppendChild(devNode);

            //日志
            log.Debug("转化完成");

            return ethNode;


        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}
