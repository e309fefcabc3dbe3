/*
 * Turns JSON port objects back into COM elements, using the same key-to-attribute mapping as the
 * COM reader in reverse. The array overload converts each token in order through the single-token
 * overload and returns the list, or null when the array is empty. The elements are created in doc,
 * but neither overload adds them to any node; the caller does that. Every element gets all nine
 * attributes in a fixed order, whether or not the JSON has the matching key.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.XML.Impl
{
    /// <summary>
    /// Registered as COMPortXmlWriter for ICOMPortXmlWriter. It has no fields and keeps no state
    /// between calls.
    /// </summary>
    [AppService(Names = new string[] { "COMPortXmlWriter" },
        Types = new Type[] { typeof(ICOMPortXmlWriter) })]
    /// <summary>
    /// COM端口XML编写器实现
    /// </summary>
    public class COMPortXmlWriterImpl : ICOMPortXmlWriter
    {
        #region 接口实现
        /// <summary>
        /// 源Json对象转换为目录XmlNode结点list
        /// </summary>
        /// <param name="doc">XmlDocment对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="param">Json对象参数</param>
        /// <returns>目标XmlNode结点list对象</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            // The elements are only collected here; parentNode is just passed on to the
            // single-token overload.
            List<XmlNode> rt_xList = new List<XmlNode>();
            // A null array throws here. Tokens are visited in array order, so the element order
            // matches the JSON order.
            foreach (JToken param_NET in param)
            {
                XmlNode rt_xNode_NET = ToNode(doc, parentNode, param_NET);
                if (rt_xNode_NET != null)
                {
                    rt_xList.Add(rt_xNode_NET);
                }
            }
            // An empty array gives null, so callers must check for null before counting or
            // iterating.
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
        /// 源Json对象转换为目录根结点
        /// </summary>
        /// <param name="doc">XmlDocment对象</param>
        /// <param name="parentNode">父结点</param>
        /// <param name="param">Json对象参数</param>
        /// <returns>目标XmlNode结点对象</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            // The element is created through doc, so it can only be added to nodes of that same
            // document.
            XmlNode rt_xNode = doc.CreateElement("COM");

            // 端口类型
            XmlAttribute attMode = doc.CreateAttribute("mode");
            // The attribute is added whether or not PortTypeName is present.
            attMode.Value = param.Value<string>("PortTypeName");
            rt_xNode.Attributes.Append(attMode);
            // 串口路径
            XmlAttribute attPort = doc.CreateAttribute("port");
            attPort.Value = param.Value<string>("Path");
            rt_xNode.Attributes.Append(attPort);
            // 是否启用
            bool bEnable = param.Value<bool>("Enable");
            XmlAttribute attEnabled = doc.CreateAttribute("enable");
            // Value<bool> gives false for a missing Enable, so enable is always "1" or "0", which
            // matches the reader's rule that only "1" is true.
            attEnabled.Value = bEnable ? "1" : "0";
            rt_xNode.Attributes.Append(attEnabled);

            // 序号
            XmlAttribute attSlot = doc.CreateAttribute("slot");
            // The reader stores OrderNumber as an integer; Value<string> turns a number such as 3
            // into "3".
            attSlot.Value = param.Value<string>("OrderNumber");
            rt_xNode.Attributes.Append(attSlot);
            // 波特率
            XmlAttribute attSpeed = doc.CreateAttribute("speed");
            attSpeed.Value = param.Value<string>("BaudRate");
            rt_xNode.Attributes.Append(attSpeed);
            // 数据位
            XmlAttribute attDatabits = doc.CreateAttribute("databits");
            attDatabits.Value = param.Value<string>("DataBit");
            rt_xNode.Attributes.Append(attDatabits);
            // 校验位
            XmlAttribute attParity = doc.CreateAttribute("parity");
            attParity.Value = param.Value<string>("CheckBit");
            rt_xNode.Attributes.Append(attParity);
            // 停止位
            XmlAttribute attStopbits = doc.CreateAttribute("stopbits");
            attStopbits.Value = param.Value<string>("StopBit");
            rt_xNode.Attributes.Append(attStopbits);
            // 接收/发送超时时间
            XmlAttribute attTimeout = doc.CreateAttribute("timeout");
            // Timeout, like the other serial settings, is copied as text with no range or format
            // check.
            attTimeout.Value = param.Value<string>("Timeout");
            rt_xNode.Attributes.Append(attTimeout);

            return rt_xNode;
        }
        #endregion
    }
}
