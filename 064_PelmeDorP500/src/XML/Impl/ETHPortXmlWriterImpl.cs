/*
 * Builds ETH XML elements from JSON network-port views, mirroring the ETH reader. Each element
 * gets type, mode, path, enable and slot attributes, plus an ARG child with time, intvl and probes
 * only for 4G ports. Nodes are created in the given document but never attached to the parent node
 * here, so the caller must append them. The list overload maps each view through the single
 * overload and returns null for an empty result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    /// <summary>
    /// 网络端口XML写入服务接口实现类
    /// </summary>
    [AppService(Name = "ETHPortXmlWriter", Type = typeof(IETHPortXmlWriter))]
    public class ETHPortXmlWriterImpl : IETHPortXmlWriter
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IETHPortXmlWriter

        /// <summary>
        /// 将网络端口视图列表转化为网络端口节点列表
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="portJArray">网络端口视图列表</param>
        /// <returns>网络端口节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray portJArray)
        {
            log.Debug("将网络端口视图列表转化为网络端口节点列表...");

            List<XmlNode> portNodeList = new List<XmlNode>();

            // Views are converted in array order, and because the single overload always returns a
            // node, the result is null only for an empty input array.
            foreach (JToken portJToken in portJArray)
            {
                XmlNode portNode = ToNode(doc, parentNode, portJToken);
                if (portNode != null)
                {
                    portNodeList.Add(portNode);
                }
            }

            log.Debug("创建完成");

            // Returning null instead of an empty list means callers must null-check before
            // appending.
            return portNodeList.Count > 0 ? portNodeList : null;
        }

        /// <summary>
        /// 将网络端口视图转化为网络端口节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="portJToken">网络端口视图</param>
        /// <returns>网络端口节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken)
        {
            log.Debug("将网络端口视图转化为网络端口节点...");

            //创建网络端口节点
            XmlNode portNode = doc.CreateElement("ETH");

            //网络端口类型
            String PortType = portJToken.Value<String>("PortType");
            // A missing view key reads as null through Value<String>, yet the attribute is still
            // created and appended, so every ETH element carries the same five attributes.
            XmlAttribute typeAttribute = doc.CreateAttribute("type");
            typeAttribute.Value = PortType;
            portNode.Attributes.Append(typeAttribute);

            //网络端口类型名称
            String PortTypeName = portJToken.Value<String>("PortTypeName");
            XmlAttribute modeAttribute = doc.CreateAttribute("mode");
            modeAttribute.Value = PortTypeName;
            portNode.Attributes.Append(modeAttribute);

            //网络端口路径
            String Path = portJToken.Value<String>("Path");
            XmlAttribute pathAttribute = doc.CreateAttribute("path");
            pathAttribute.Value = Path;
            portNode.Attributes.Append(pathAttribute);

            //网络端口使能状态
            bool Enable = portJToken.Value<bool>("Enable");
            // A missing Enable reads as false and is written as "0"; true becomes "1", the only
            // value the reader turns back into true.
            XmlAttribute enableAttribute = doc.CreateAttribute("enable");
            enableAttribute.Value = (Enable ? 1 : 0).ToString();
            portNode.Attributes.Append(enableAttribute);

            //网络端口序号
            String OrderNumber = portJToken.Value<String>("OrderNumber");
            // The integer OrderNumber from the view is read as its text, so 2 becomes slot="2".
            XmlAttribute orderAttribute = doc.CreateAttribute("slot");
            orderAttribute.Value = OrderNumber;
            portNode.Attributes.Append(orderAttribute);

            //当前为4G网络
            if (PortTypeName == "4G")
            {
                //创建节点
                XmlNode ARGNode = doc.CreateElement("ARG");

                // ARG is written only when PortTypeName is exactly "4G", matching the reader's
                // condition, so Time, Intvl or Probes on any other port type are dropped; a
                // missing value is read as null.
                String Time = portJToken.Value<String>("Time");
                XmlAttribute timeAttribute = doc.CreateAttribute("time");
                timeAttribute.Value = Time;
                ARGNode.Attributes.Append(timeAttribute);

                String Intvl = portJToken.Value<String>("Intvl");
                XmlAttribute intvlAttribute = doc.CreateAttribute("intvl");
                intvlAttribute.Value = Intvl;
                ARGNode.Attributes.Append(intvlAttribute);

                String Probes = portJToken.Value<String>("Probes");
                XmlAttribute probesAttribute = doc.CreateAttribute("probes");
                probesAttribute.Value = Probes;
                ARGNode.Attributes.Append(probesAttribute);

                // For a 4G port, ARG is the only child the ETH element receives here.
                portNode.AppendChild(ARGNode);
            }

            log.Debug("创建完成");

            return portNode;
        }

        #endregion
    }
}
