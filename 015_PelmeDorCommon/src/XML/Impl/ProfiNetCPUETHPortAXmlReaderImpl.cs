/*
 * Reads one ETH element into a JSON object with a boolean sync flag taken from the enable
 * attribute and the IP address, subnet mask and gateway as strings. All four keys are always set,
 * so the result is never null.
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
    /// PROFINET网络端口A设备XML读取器
    /// </summary>
    [AppService(Name = "ProfiNetCPUETHPortAXmlReader", Type = typeof(IProfiNetCPUETHPortAXmlReader))]
    public class ProfiNetCPUETHPortAXmlReaderImpl : IProfiNetCPUETHPortAXmlReader
    {
        /// <summary>
        /// Static logger shared by all instances; it is used only for the debug trace in ToView.
        /// </summary>
        [AppLogger]
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IProfiNetCPUETHPortAXmlReader接口实现
        /// <summary>
        /// 将PROFINET控制器设备网络端口节点转化为PROFINET控制器设备网络端口视图
        /// </summary>
        /// <param name="portNode">PROFINET控制器设备网络端口节点</param>
        /// <returns>PROFINET控制器设备网络端口视图</returns>
        public JToken ToView(XmlNode portNode)
        {
            log.Debug("将PROFINET控制器设备网络端口节点转化为PROFINET控制器设备网络端口视图...");
            JToken portJToken = new JObject();

            // 是否同步网卡地址
            bool syncNetCardAddr = true;
            // The flag defaults to true, and only an enable value of exactly "0" turns it off. For
            // example, a missing attribute gives true, "1" gives true, "false" gives true, and "0"
            // gives false.
            XmlAttribute syncNetCardAddrAttribute = portNode.Attributes["enable"];
            if (syncNetCardAddrAttribute != null)
            {
                if (syncNetCardAddrAttribute.Value == "0")
                {
                    syncNetCardAddr = false;
                }
            }
            portJToken["SyncNetCardAddr"] = syncNetCardAddr;

            // IP地址
            String ip = null;
            // A missing ip attribute gives a JSON null IPAddress, and the same holds for the mask
            // and gateway below.
            XmlAttribute ipAttribute = portNode.Attributes["ip"];
            if (ipAttribute != null)
            {
                ip = ipAttribute.Value;
            }
            portJToken["IPAddress"] = ip;

            // 子网掩码
            String subNetMask = null;
            // Attribute lookup is case-sensitive, so the name must be exactly SubNetMask, as the
            // ETH A writer writes it.
            XmlAttribute subNetMaskAttribute = portNode.Attributes["SubNetMask"];
            if (subNetMaskAttribute != null)
            {
                subNetMask = subNetMaskAttribute.Value;
            }
            portJToken["SubNetMask"] = subNetMask;

            // 网关
            String gateway = null;
            XmlAttribute gatewayAttribute = portNode.Attributes["gateway"];
            if (gatewayAttribute != null)
            {
                gateway = gatewayAttribute.Value;
            }
            portJToken["Gateway"] = gateway;

            log.Debug("转化完成");
            // The keys SyncNetCardAddr, IPAddress, SubNetMask and Gateway are the names the ETH
            // writers read back.
            return portJToken;
        }
        #endregion
    }
}
