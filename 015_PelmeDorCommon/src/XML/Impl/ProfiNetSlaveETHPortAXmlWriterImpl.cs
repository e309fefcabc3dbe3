/*
 * Builds a detached ETH element from a JSON port view by copying the IPAddress and SubNetMask
 * values into the ip_address and sub_net_mask attributes. The element is created through doc but
 * is not appended anywhere here, so the caller decides where it goes. Nothing else from the view
 * is read.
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
    [AppService(Name = "ProfiNetSlaveETHPortAXmlWriter", Type = typeof(PelmeDor.Common.XML.IProfiNetSlaveETHPortAXmlWriter))]
    public class ProfiNetSlaveETHPortAXmlWriterImpl : PelmeDor.Common.XML.IProfiNetSlaveETHPortAXmlWriter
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
            XmlNode ethNode = doc.CreateElement("ETH");

            //IP地址
            String ipStr = portJToken.Value<String>("IPAddress");
            // The XML attribute name differs from the JSON key it comes from (ip_address versus
            // IPAddress), so rename the two as a pair.
            XmlAttribute ipAttr = doc.CreateAttribute("ip_address");
            ipAttr.Value = ipStr;
            ethNode.Attributes.Append(ipAttr);

            
            //子网掩码
            String subStr = portJToken.Value<String>("SubNetMask");
            // This attribute is appended after ip_address, so in the output ip_address comes first
            // and sub_net_mask second.
            XmlAttribute subAttr = doc.CreateAttribute("sub_net_mask");
            subAttr.Value = subStr;
            ethNode.Attributes.Append(subAttr);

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
