/*
 * Builds flat Port XML elements from port views, the reverse of the port reader's six keys. The
 * list overload passes each view to the single-view overload. That overload creates a Port element
 * in the given document and appends PortNumber, TransmissionRate, Monitor and
 * EnableAutonegotiation as "1"/"0", then name and slot. Nothing is inserted into parentNode or the
 * document; callers append the returned nodes.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET端口视图设备节点写入器
    /// </summary>
    [AppService(Name = "ProfiNetCPUPortAXmlWriter", Type = typeof(IProfiNetCPUPortAXmlWriter))]
    public class ProfiNetCPUPortAXmlWriterImpl : IProfiNetCPUPortAXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET控制器设备端口视图列表转化为PROFINET控制器设备端口节点列表
        /// </summary>
        /// <param name="doc">PROFINET工程源文件XML对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="portJArray">PROFINET控制器设备端口视图列表</param>
        /// <returns>PROFINET控制器设备端口节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray portJArray)
        {
            // Returns one node per view in array order, or null when the array is null or empty.
            log.Debug("将PROFINET控制器设备端口视图列表转化为PROFINET控制器设备端口节点列表...");
            List<XmlNode> xmlNodeList = null;
            if (portJArray != null)
            {
                if (portJArray.Count > 0)
                {
                    xmlNodeList = new List<XmlNode>();
                    XmlNode xmlNode = null;
                    foreach (JToken item in portJArray)
                    {
                        // The static type JToken selects the single-view overload for every item.
                        xmlNode = ToNode(doc, parentNode, item);
                        if (xmlNode != null)
                        {
                            xmlNodeList.Add(xmlNode);
                        }
                    }
                }
            }
            log.Debug("转化完成");
            if (xmlNodeList != null && xmlNodeList.Count > 0)
                return xmlNodeList;
            return null;
        }

        /// <summary>
        /// 将PROFINET控制器设备端口视图转化为PROFINET控制器设备端口节点
        /// </summary>
        /// <param name="doc">PROFINET工程源文件XML对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="portJToken">PROFINET控制器设备端口视图</param>
        /// <returns>PROFINET控制器设备端口节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken portJToken)
        {
            // doc creates every node here and must not be null. The Port element it returns has no
            // parent yet.
            log.Debug("将PROFINET控制器设备端口视图转化为PROFINET控制器设备端口节点...");
            XmlNode portNode = doc.CreateElement("Port");

            // 1.端口号，对应DeviceAccess.xml中的@PortNumber
            string portNumber = portJToken.Value<string>("PortNumber");
            // 2.传输速率，对应DeviceAccess.xml中的@TransmissionRate
            string transmissionRate = portJToken.Value<string>("TransmissionRate");
            // 3.接口监视，对应DeviceAccess.xml中的@Monitor
            bool monitor = portJToken.Value<bool>("Monitor");
            // 4.支持自动协商，@EnableAutonegotiation
            bool enableAutonegotiation = portJToken.Value<bool>("EnableAutonegotiation");
            // 5.名称
            string name = portJToken.Value<string>("Name");
            // 6.订货号，对应DeviceAccess.xml中的@slot
            string orderNumber = portJToken.Value<string>("OrderNumber");

            // 对应DeviceAccess.xml中的@PortNumber
            XmlAttribute attrIn_Port_PortNumber = doc.CreateAttribute("PortNumber");
            // A key the view lacks reads as null for text and false for flags, so all six
            // attributes are always written.
            attrIn_Port_PortNumber.Value = portNumber;
            portNode.Attributes.Append(attrIn_Port_PortNumber);

            // 对应DeviceAccess.xml中的@TransmissionRate
            XmlAttribute attrIn_Port_TransmissionRate = doc.CreateAttribute("TransmissionRate");
            attrIn_Port_TransmissionRate.Value = transmissionRate;
            portNode.Attributes.Append(attrIn_Port_TransmissionRate);

            // 对应DeviceAccess.xml中的@Monitor
            XmlAttribute attrIn_Port_Monitor = doc.CreateAttribute("Monitor");
            // Flags use "1" and "0", which the port reader reads back as true and false.
            attrIn_Port_Monitor.Value = monitor ? "1" : "0";
            portNode.Attributes.Append(attrIn_Port_Monitor);

            // 对应DeviceAccess.xml中的@EnableAutonegotiation
            XmlAttribute attrIn_Port_EnableAutonegotiation = doc.CreateAttribute("EnableAutonegotiation");
            attrIn_Port_EnableAutonegotiation.Value = enableAutonegotiation ? "1" : "0";
            portNode.Attributes.Append(attrIn_Port_EnableAutonegotiation);

            // 对应DeviceAccess.xml中的@name
            XmlAttribute attrIn_Port_Name = doc.CreateAttribute("name");
            attrIn_Port_Name.Value = name;
            portNode.Attributes.Append(attrIn_Port_Name);

            // 对应DeviceAccess.xml中的@slot
            XmlAttribute attrIn_Port_Slot = doc.CreateAttribute("slot");
            // OrderNumber is read as a string, so an integer 4 stored by the reader is written as
            // the text "4".
            attrIn_Port_Slot.Value = orderNumber;
            portNode.Attributes.Append(attrIn_Port_Slot);

            log.Debug("转化完成");
            return portNode;
        }
    }
}
