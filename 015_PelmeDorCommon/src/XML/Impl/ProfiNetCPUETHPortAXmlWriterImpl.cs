/*
 * Writes an ETH JSON view back as an ETH element with enable, ip, SubNetMask and gateway
 * attributes, reversing the ETH A reader. All four attributes are always written, whatever the
 * view holds.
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
    /// PROFINET网络端口A设备XML写入器
    /// </summary>
    [AppService(Name = "ProfiNetCPUETHPortAXmlWriter", Type = typeof(IProfiNetCPUETHPortAXmlWriter))]
    public class ProfiNetCPUETHPortAXmlWriterImpl : IProfiNetCPUETHPortAXmlWriter
    {
        /// <summary>
        /// Static logger shared by all instances; it is used only for the debug trace in ToNode.
        /// </summary>
        [AppLogger]
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IProfiNetCPUETHPortAXmlWriter接口实现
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
            // ETH节点
            XmlNode ethNode = doc.CreateElement("ETH");
            // Value<bool> returns false for a missing SyncNetCardAddr key, so such a view writes
            // enable 0, whereas the reader maps a missing enable attribute to true.
            bool syncNetCardAddr = portJToken.Value<bool>("SyncNetCardAddr");
            String ip = portJToken.Value<string>("IPAddress");
            String subNetMask = portJToken.Value<string>("SubNetMask");
            String gateway = portJToken.Value<string>("Gateway");
            // enable属性
            XmlAttribute enableAttribute = doc.CreateAttribute("enable");
            // true gives "1" and false gives "0". Reading "0" back gives false again, so the flag
            // survives a round trip.
            if (syncNetCardAddr)
            {
                enableAttribute.Value = "1";
            }
            else
            {
                enableAttribute.Value = "0";
            }
            ethNode.Attributes.Append(enableAttribute);
            // ip属性
            XmlAttribute ipAttribute = doc.CreateAttribute("ip");
            // A missing IPAddress gives null, and the ip attribute is still appended, as are the
            // two after it.
            ipAttribute.Value = ip;
            ethNode.Attributes.Append(ipAttribute);
            // SubNetMask属性
            XmlAttribute subNetMaskAttribute = doc.CreateAttribute("SubNetMask");
            subNetMaskAttribute.Value = subNetMask;
            ethNode.Attributes.Append(subNetMaskAttribute);
            // gateway属性
            XmlAttribute gatewayAttribute = doc.CreateAttribute("gateway");
            gatewayAttribute.Value = gateway;
            ethNode.Attributes.Append(gatewayAttribute);

            log.Debug("转化完成");
            return ethNode;
        }
        #endregion
    }
}
