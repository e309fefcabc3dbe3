/*
 * Builds COM XML elements from JSON port views, the reverse of the serial-port reader. Each view
 * becomes a COM element with type, mode, path, enable and slot attributes, an ARG child holding
 * the line and device parameters, and one child per device produced by the injected P500 PLC
 * device writer. Elements are created in the given document but are not attached to the parent
 * node here, so the caller must append the returned nodes. The list overload calls the single
 * overload per view and returns null instead of an empty list.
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
    /// 串行端口XML写入服务接口实现类
    /// </summary>
    [AppService(Name = "COMPortXmlWriter", Type = typeof(ICOMPortXmlWriter))]
    public class COMPortXmlWriterImpl : ICOMPortXmlWriter
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region ICOMPortXmlWriter

        /// <summary>
        /// P500PLC设备XML写入
        /// </summary>
        [AppResource("P500PLCDeviceXmlWriter")]
        public IP500PLCDeviceXmlWriter DeviceXmlWriter;

        /// <summary>
        /// 将串行端口视图列表转化为串行端口节点列表
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="portJArray">串行端口视图列表</param>
        /// <returns>串行端口节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray portJArray)
        {
            log.Debug("将串行端口视图列表转化为串行端口节点列表...");

            List<XmlNode> portNodeList = new List<XmlNode>();
            
            // Views are processed in array order, so the returned nodes keep the order of the
            // input array. The single overload always returns a node, so the result is null only
            // for an empty array; a null array makes the foreach throw.
            foreach (JToken portJToken in portJArray)
            {
                XmlNode portNode = ToNode(doc, parentNode, portJToken);
                if (portNode != null)
                {
                    portNodeList.Add(portNode);
                }
            }

            log.Debug("转化完成");

            // An empty result is returned as null, so callers must null-check before appending the
            // nodes.
            return portNodeList.Count > 0 ? portNodeList : null;
        }

        /// <summary>
        /// 将串行端口视图转化为串行端口节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="portJToken">串行端口视图</param>
        /// <returns>串行端口节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken)
        {
            log.Debug("将串行端口视图列表转化为串行端口节点列表...");
            
            //创建串行端口节点
            XmlNode portNode = doc.CreateElement("COM");

            //串行端口类型
            String PortType = portJToken.Value<String>("PortType");
            // Value<String> returns null for a missing key or a JSON null, which is what the
            // reader produces for missing attributes. The attribute is still created and appended,
            // so every COM element carries all five attributes in this fixed order.
            XmlAttribute typeAttribute = doc.CreateAttribute("type");
            typeAttribute.Value = PortType;
            portNode.Attributes.Append(typeAttribute);

            //串行端口类型名称
            String PortTypeName = portJToken.Value<String>("PortTypeName");
            XmlAttribute modeAttribute = doc.CreateAttribute("mode");
            modeAttribute.Value = PortTypeName;
            portNode.Attributes.Append(modeAttribute);

            //串行端口路径
            String Path = portJToken.Value<String>("Path");
            XmlAttribute pathAttribute = doc.CreateAttribute("path");
            pathAttribute.Value = Path;
            portNode.Attributes.Append(pathAttribute);

            //串行端口状态
            bool Enable = portJToken.Value<bool>("Enable");
            // Value<bool> yields false when Enable is missing, so the attribute is then written as
            // "0"; true gives "1", the only text the reader maps back to true.
            XmlAttribute enableAttribute = doc.CreateAttribute("enable");
            enableAttribute.Value = (Enable ? 1 : 0).ToString();
            portNode.Attributes.Append(enableAttribute);

            //串行端口序号
            String OrderNumber = portJToken.Value<String>("OrderNumber");
            // OrderNumber is an integer in the view and is read back as its text, so 3 becomes
            // slot="3".
            XmlAttribute slotAttribute = doc.CreateAttribute("slot");
            slotAttribute.Value = OrderNumber;
            portNode.Attributes.Append(slotAttribute);

            //串行端口参数
            //创建节点
            XmlNode ARGNode = doc.CreateElement("ARG");

            //串行端口波特率
            String BaudRate = portJToken.Value<String>("BaudRate");
            // The ARG child always gets all seven attributes, even when the view has no port
            // parameters because the source XML lacked ARG; in that case each value read here is
            // null.
            XmlAttribute baudrateAttribute = doc.CreateAttribute("baudrate");
            baudrateAttribute.Value = BaudRate;
            ARGNode.Attributes.Append(baudrateAttribute);

            //串行端口数据位
            String DataBit = portJToken.Value<String>("DataBit");
            XmlAttribute dataBitAttribute = doc.CreateAttribute("databit");
            dataBitAttribute.Value = DataBit;
            ARGNode.Attributes.Append(dataBitAttribute);

            //串行端口校验位
            String CheckBit = portJToken.Value<String>("CheckBit");
            XmlAttribute checkBitAttribute = doc.CreateAttribute("checkbit");
            checkBitAttribute.Value = CheckBit;
            ARGNode.Attributes.Append(checkBitAttribute);

            //串行端口停止位
            String StopBit = portJToken.Value<String>("StopBit");
            XmlAttribute stopbitAttribute = doc.CreateAttribute("stopbit");
            stopbitAttribute.Value = StopBit;
            ARGNode.Attributes.Append(stopbitAttribute);

            //串行端口设备品牌
            String Brand = portJToken.Value<String>("Brand");
            XmlAttribute brandAttribute = doc.CreateAttribute("brand");
            brandAttribute.Value = Brand;
            ARGNode.Attributes.Append(brandAttribute);

            //串行端口设备型号
            String DeviceType = portJToken.Value<String>("DeviceType");
            XmlAttribute modelAttribute = doc.CreateAttribute("model");
            modelAttribute.Value = DeviceType;
            ARGNode.Attributes.Append(modelAttribute);

            //串行端口主站站号
            String MasterId = portJToken.Value<String>("MasterId");
            XmlAttribute idAttribute = doc.CreateAttribute("master_id");
            idAttribute.Value = MasterId;
            ARGNode.Attributes.Append(idAttribute);

            // ARG is appended before any device nodes, so it is always the first child of the COM
            // element.
            portNode.AppendChild(ARGNode);

            //P500PLC设备列表
            JArray DeviceJArray = portJToken["DeviceList"] as JArray;
            // Only a non-empty DeviceList array produces DEV children. portNode is handed to the
            // device writer as the parent, and the nodes it returns are appended here in list
            // order; a null or empty result adds nothing.
            if (DeviceJArray != null && DeviceJArray.Count > 0)
            {
                List<XmlNode> DeviceNodeList = DeviceXmlWriter.ToNode(doc, portNode, DeviceJArray);
                if (DeviceNodeList != null && DeviceNodeList.Count > 0)
                {
                    foreach (XmlNode DeviceNode in DeviceNodeList)
                    {
                        portNode.AppendChild(DeviceNode);
                    }
                }
            }

            log.Debug("转化完成");

            return portNode;
        }

        #endregion
    }
}
