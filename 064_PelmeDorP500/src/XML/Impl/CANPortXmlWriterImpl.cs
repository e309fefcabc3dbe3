/*
 * Builds CAN port XML elements from JSON views, the reverse of the CAN port reader. The list
 * overload converts each array item in order through the single-item overload. Every element gets
 * the type, mode, path, enable and slot attributes from PortType, PortTypeName, Path, Enable and
 * OrderNumber. The returned nodes are created in doc but not attached, and the caller appends
 * them.
 */
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.XML.Impl
{
    using Mimevan.Tools.Bus.Local;

    /// <summary>
    /// CAN端口XML写入器实现类
    /// </summary>
    [AppService(Name = "CANPortXmlWriter", Type = typeof(ICANPortXmlWriter))]
    public class CANPortXmlWriterImpl : ICANPortXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将JSON中CAN端口列表视图转化为XML中的CAN端口节点列表
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="parentNode"></param>
        /// <param name="portJArray"></param>
        /// <returns></returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray portJArray)
        {
            log.Debug("将控制器域网端口视图列表转化为控制器域网端口节点列表...");
            List<XmlNode> result = new List<XmlNode>();

            foreach (JToken portJToken in portJArray)
            {
                // The result has one node per array item, so an empty array gives an empty list,
                // not null.
                result.Add(ToNode(doc, parentNode, portJToken));
            }

            log.Debug("转化完成");
            return result;
        }

        /// <summary>
        /// 将视图中CAN端口对象转换为XML中CAN端口节点
        /// </summary>
        /// <param name="portJToken"></param>
        /// <returns></returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken)
        {
            log.Debug("将控制器域网端口视图转化为控制器域网端口节点...");
            // CreateElement makes the node owned by doc, so it can only be appended into that same
            // document.
            XmlNode portNode = doc.CreateElement("CAN");

            #region 端口类型

            string portType = portJToken.Value<string>("PortType");
            XmlAttribute portTypeAttr = doc.CreateAttribute("type");
            portTypeAttr.Value = portType;
            portNode.Attributes.Append(portTypeAttr);

            #endregion

            #region 端口类别

            string portTypeName = portJToken.Value<string>("PortTypeName");
            XmlAttribute portTypeNameAttr = doc.CreateAttribute("mode");
            portTypeNameAttr.Value = portTypeName;
            portNode.Attributes.Append(portTypeNameAttr);

            #endregion

            #region 绝对路径

            string portPath = portJToken.Value<string>("Path");
            XmlAttribute pathAttr = doc.CreateAttribute("path");
            pathAttr.Value = portPath;
            portNode.Attributes.Append(pathAttr);
            #endregion

            #region 启用状态

            bool portEnable = portJToken.Value<bool>("Enable");
            XmlAttribute enableAttr = doc.CreateAttribute("enable");
            // The flag is stored as "1" or "0", the form the reader maps back: true becomes "1",
            // which reads back as Enable true.
            enableAttr.Value = (portEnable ? 1 : 0).ToString();
            portNode.Attributes.Append(enableAttr);

            #endregion

            #region 端口顺序号

            int portOrderNumber = portJToken.Value<int>("OrderNumber");
            XmlAttribute slotAttr = doc.CreateAttribute("slot");
            // OrderNumber 3 is written as slot="3", which the reader parses back with int.Parse.
            slotAttr.Value = portOrderNumber.ToString();
            portNode.Attributes.Append(slotAttr);
            #endregion

            log.Debug("转化完成");
            return portNode;
        }

    }
}
