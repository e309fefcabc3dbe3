/*
 * Turns JSON network port objects back into NET elements, the reverse of the ETH reader's key
 * mapping. The array overload converts each token in order through the single-token overload and
 * returns the list, or null for an empty array. Neither overload adds the elements to parentNode;
 * the caller must do that. Each element gets its seven attributes in a fixed order, whether or not
 * the JSON has the key.
 */
using System;
using System.Net;
using System.Xml;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    /// <summary>
    /// Registered as ETHPortXmlWriter for IETHPortXmlWriter. The PU710 writer asks for an ETH port
    /// writer under this same name.
    /// </summary>
    [AppService(Names = new string[] { "ETHPortXmlWriter" },
        Types = new Type[] { typeof(IETHPortXmlWriter) })]
    /// <summary>
    /// 网络端口 XML编写器实现
    /// </summary>
    public class ETHPortXmlWriterImpl : IETHPortXmlWriter
    {
        #region 接口实现
        /// <summary>
        /// 源Json对象转换为目标网络端口XmlNode结点list
        /// </summary>
        /// <param name="doc">XmlDocment对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="param">Json对象参数</param>
        /// <returns>目标XmlNode结点list对象</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            // The elements are collected rather than added here; parentNode is just passed on to
            // the single-token overload.
            List<XmlNode> rt_xList = new List<XmlNode>();
            foreach (JToken param_NET in param)
            {
                XmlNode rt_xNode_NET = ToNode(doc, parentNode, param_NET);
                if (rt_xNode_NET != null)
                {
                    rt_xList.Add(rt_xNode_NET);
                }
            }
            // An empty input array gives null, which is why callers check both for null and for
            // Count.
            if (rt_xList.Count > 0)
            {
                return rt_xList;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 源Json对象转换为目标网络端口XmlNode结点
        /// </summary>
        /// <param name="doc">XmlDocment对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="param">Json对象参数</param>
        /// <returns>目标XmlNode结点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            // The element is created through doc, so the caller must add it to a node of the same
            // document.
            XmlNode rt_xNode = doc.CreateElement("NET");

            // 端口类型
            XmlAttribute attMode = doc.CreateAttribute("mode");
            attMode.Value = param.Value<string>("PortTypeName");
            rt_xNode.Attributes.Append(attMode);
            // 网口路径
            XmlAttribute attPort = doc.CreateAttribute("port");
            attPort.Value = param.Value<string>("Path");
            rt_xNode.Attributes.Append(attPort);

            // 插槽号
            XmlAttribute attSlot = doc.CreateAttribute("slot");
            // OrderNumber may be a number in the JSON; Value<string> turns 2 into "2" for the slot
            // attribute.
            attSlot.Value = param.Value<string>("OrderNumber");
            rt_xNode.Attributes.Append(attSlot);
            // IP地址
            XmlAttribute attIpaddr = doc.CreateAttribute("ipaddr");
            // The address values are written as given, with no validation.
            attIpaddr.Value = param.Value<string>("IPAddress");
            rt_xNode.Attributes.Append(attIpaddr);
            // 子网掩码
            XmlAttribute attNetmask = doc.CreateAttribute("netmask");
            attNetmask.Value = param.Value<string>("SubnetMask");
            rt_xNode.Attributes.Append(attNetmask);
            // 网关
            XmlAttribute attGatewayy = doc.CreateAttribute("gateway");
            attGatewayy.Value = param.Value<string>("Gateway");
            rt_xNode.Attributes.Append(attGatewayy);
            // MAC地址
            XmlAttribute attMacaddr = doc.CreateAttribute("macaddr");
            attMacaddr.Value = param.Value<string>("MACAddress");
            rt_xNode.Attributes.Append(attMacaddr);
            
            // The element is returned without being attached to any node.
            return rt_xNode;
        }
        #endregion
    }
}
