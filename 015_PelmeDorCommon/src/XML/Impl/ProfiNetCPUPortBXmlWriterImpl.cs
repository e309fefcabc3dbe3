/*
 * Builds the nested Port element of the engineering XML from one port view. PortNumber stays an
 * attribute of Port itself. Name, a fixed author and the description go into a General child.
 * TransmissionRate, Monitor and EnableAutonegotiation go into a PortOptions child, with flags
 * spelled "true" or "false". The list overload returns one node per view in order, or null when
 * there is nothing to convert, and nodes are created in doc but never attached here.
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
    [AppService(Name = "ProfiNetCPUPortBXmlWriter", Type = typeof(IProfiNetCPUPortBXmlWriter))]
    public class ProfiNetCPUPortBXmlWriterImpl : IProfiNetCPUPortBXmlWriter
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
            // Returns null rather than an empty list when portJArray is null or has no items.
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
                        // Each item goes to the JToken overload, and the order of the returned
                        // list follows the array.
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
            // doc must be non-null. Missing keys read as null or false, so every attribute below
            // is written even for a sparse view.
            log.Debug("将PROFINET控制器设备端口视图转化为PROFINET控制器设备端口节点...");
            XmlNode portNode = doc.CreateElement("Port");

            // 1.端口号，对应*_eng.xml中的@PortNumber
            string portNumber = portJToken.Value<string>("PortNumber");
            // 2.传输速率，对应*_eng.xml中的@TransmissionRate
            string transmissionRate = portJToken.Value<string>("TransmissionRate");
            // 3.接口监视，对应*_eng.xml中的@Monitor
            bool monitor = portJToken.Value<bool>("Monitor");
            // 4.支持自动协商，对应*_eng.xml中的@EnableAutonegotiation
            bool enableAutonegotiation = portJToken.Value<bool>("EnableAutonegotiation");
            // 5.名称
            string name = portJToken.Value<string>("Name");
            // 6.订货号，对应DeviceAccess.xml中的@slot
            string orderNumber = portJToken.Value<string>("OrderNumber");
            // 7.说明，对应*_eng.xml中的@General.Comment
            string description = portJToken.Value<string>("Description");

            // 对应*_eng.xml中的@PortNumber
            XmlAttribute attrIn_Port_PortNumber = doc.CreateAttribute("PortNumber");
            // PortNumber is the only value placed directly on Port; the other values live in the
            // child elements.
            attrIn_Port_PortNumber.Value = portNumber;
            portNode.Attributes.Append(attrIn_Port_PortNumber);

            // 对应*_eng.xml中的General
            XmlNode generalNode = doc.CreateElement("General");

            // 对应*_eng.xml中的General元素中的@Name
            XmlAttribute attrIn_General_Name = doc.CreateAttribute("Name");
            attrIn_General_Name.Value = name;
            generalNode.Attributes.Append(attrIn_General_Name);

            // 对应*_eng.xml中的General元素中的@Author
            XmlAttribute attrIn_General_Author = doc.CreateAttribute("Author");
            // Author is a fixed literal rather than a value taken from the view.
            attrIn_General_Author.Value = "Sytavik";
            generalNode.Attributes.Append(attrIn_General_Author);

            // 对应*_eng.xml中的General元素中的@Comment
            XmlAttribute attrIn_General_Comment = doc.CreateAttribute("Comment");
            attrIn_General_Comment.Value = description;
            generalNode.Attributes.Append(attrIn_General_Comment);

            // General is appended before PortOptions, so it is always the first child.
            portNode.AppendChild(generalNode);

            // 对应*_eng.xml中的PortOptions
            XmlNode portOptionNode = doc.CreateElement("PortOptions");

            // 对应*_eng.xml中的PortOptions元素中的@TransmissionRate
            XmlAttribute attrIn_PortOption_TransmissionRate = doc.CreateAttribute("TransmissionRate");
            // TransmissionRate is copied as text with no check of its form.
            attrIn_PortOption_TransmissionRate.Value = transmissionRate;
            portOptionNode.Attributes.Append(attrIn_PortOption_TransmissionRate);

            // 对应*_eng.xml中的PortOptions元素中的@Monitor
            XmlAttribute attrIn_PortOption_Monitor = doc.CreateAttribute("Monitor");
            // Flags here are "true" or "false", not the "1"/"0" used by the flat port writer.
            attrIn_PortOption_Monitor.Value = monitor ? "true" : "false";
            portOptionNode.Attributes.Append(attrIn_PortOption_Monitor);

            // 对应*_eng.xml中的PortOptions元素中的@EnableAutonegotiation
            XmlAttribute attrIn_PortOption_EnableAutonegotiation = doc.CreateAttribute("EnableAutonegotiation");
            attrIn_PortOption_EnableAutonegotiation.Value = enableAutonegotiation ? "true" : "false";
            portOptionNode.Attributes.Append(attrIn_PortOption_EnableAutonegotiation);

            portNode.AppendChild(portOptionNode);
            log.Debug("转化完成");
            return portNode;
        }
    }
}
