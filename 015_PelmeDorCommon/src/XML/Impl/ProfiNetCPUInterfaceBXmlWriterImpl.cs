/*
 * Builds the nested CentralDeviceInterface element of the engineering XML from one interface view.
 * It hands the ETH block, each port and the real-time settings to three other writers held in
 * fields. The element gets an InterfaceRefID attribute from PNId, then a General child with the
 * name, a fixed author and the description. Next comes the ETH element if one is produced, then
 * AdvancedOptions holding InterfaceOptions, an optional Ports list and optional real-time
 * settings. Flags are spelled "true" or "false" here, unlike the "1"/"0" form of the flat
 * interface writer.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "ProfiNetCPUInterfaceBXmlWriter", Type = typeof(IProfiNetCPUInterfaceBXmlWriter))]
    public class ProfiNetCPUInterfaceBXmlWriterImpl : IProfiNetCPUInterfaceBXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ToNode calls this writer without a null check whenever the view has an ETH token, so the
        /// field must hold a writer before such a call.
        /// </summary>
        [AppResource("ProfiNetCPUETHPortBXmlWriter")]
        public IProfiNetCPUETHPortBXmlWriter ETHXmlWriter = null;

        /// <summary>
        /// Needed only when PortList is a non-empty array, and called without a null check in that
        /// case.
        /// </summary>
        [AppResource("ProfiNetCPUPortBXmlWriter")]
        public IProfiNetCPUPortBXmlWriter PortXmlWriter = null;

        /// <summary>
        /// Needed only when the view has a RealTimeSetting token, and called without a null check
        /// in that case.
        /// </summary>
        [AppResource("ProfiNetCPURealTimeSettingBXmlWriter")]
        public IProfiNetCPURealTimeSettingBXmlWriter SettingXmlWriter = null;

        /// <summary>
        /// 将PROFINET控制器设备接口视图列表转化为PROFINET控制器设备接口节点列表
        /// </summary>
        /// <param name="doc">PROFINET工程源文件XML对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="interfaceJArray">PROFINET控制器设备接口视图列表</param>
        /// <returns>PROFINET控制器设备接口节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray interfaceJArray)
        {
            // Works like the other list writers: one node per view in array order, and null
            // instead of an empty list when the array is null, empty or yields nothing.
            log.Debug("将PROFINET控制器设备接口视图列表转化为PROFINET控制器设备接口节点列表...");
            List<XmlNode> xmlNodeList = null;
            if (interfaceJArray != null)
            {
                if (interfaceJArray.Count > 0)
                {
                    xmlNodeList = new List<XmlNode>();
                    XmlNode xmlNode = null;
                    foreach (JToken item in interfaceJArray)
                    {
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
        /// 将PROFINET控制器设备接口视图转化为PROFINET控制器设备接口节点
        /// </summary>
        /// <param name="doc">PROFINET工程源文件XML对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="interfaceJToken">PROFINET控制器设备接口视图</param>
        /// <returns>PROFINET控制器设备接口节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken interfaceJToken)
        {
            // Child order is fixed: General, then ETH, then AdvancedOptions. Inside
            // AdvancedOptions the order is InterfaceOptions, then Ports, then the real-time
            // settings. Keys the view lacks read as null for text and false for flags.
            log.Debug("将PROFINET控制器设备接口视图转化为PROFINET控制器设备接口节点...");
            XmlNode interfaceNode = doc.CreateElement("CentralDeviceInterface");
            // 1.PROFINET接口标识符，对应*_eng.xml中的@InterfaceRefID
            string pnId = interfaceJToken.Value<string>("PNId");
            // 2.是否支持可交换设备的无介质更换，对应*_eng.xml中的@SupportDeviceReplacementWithoutExchangeableMedium
            bool supportDeviceReplacementWithoutExchangeableMedium = interfaceJToken.Value<bool>("SupportDeviceReplacementWithoutExchangeableMedium");
            // 3.是否允许以太网接口设备覆盖所有分配的PROFINETIO设备的名称，对应*_eng.xml中的@PermitOverwritingOfDeviceNamesOfAllAssignedIODevices
            bool permitOverwritingOfDeviceNamesOfAllAssignedIODevices = interfaceJToken.Value<bool>("PermitOverwritingOfDeviceNamesOfAllAssignedIODevices");
            // 4.设备是否将LLDP版本设置为IECV2.2，对应*_eng.xml中的@UseIECV22LLDPMode
            bool useIECV22LLDPMode = interfaceJToken.Value<bool>("UseIECV22LLDPMode");
            // 5.PROFINET设备名称，对应*_eng.xml中的@General.Name
            string name = interfaceJToken.Value<string>("Name");
            // 6.描述，对应*_eng.xml中的@General.Comment
            string description = interfaceJToken.Value<string>("Description");

            // 7.以太网接口设备视图，对应*_eng.xml中的ETH
            JToken ethJToken = interfaceJToken["ETH"];
            // 8.端口列表，对应*_eng.xml中的Ports
            JArray portJArray = interfaceJToken["PortList"] as JArray;
            // 9.时间同步设置，对应*_eng.xml中的RealTimeSettings
            JToken settingJToken = interfaceJToken["RealTimeSetting"];

            // 对应*_eng.xml中的@InterfaceRefID
            XmlAttribute interfaceRefID = doc.CreateAttribute("InterfaceRefID");
            // PNId is written as InterfaceRefID here, while the flat interface writer puts the
            // same value in pn_id.
            interfaceRefID.Value = pnId;
            interfaceNode.Attributes.Append(interfaceRefID);

            // 对应*_eng.xml中的General
            XmlNode generalNode = doc.CreateElement("General");

            // 对应*_eng.xml中的General元素中的@Name
            XmlAttribute attrIn_General_Name = doc.CreateAttribute("Name");
            attrIn_General_Name.Value = name;
            generalNode.Attributes.Append(attrIn_General_Name);

            // 对应*_eng.xml中的General元素中的@Author
            XmlAttribute attrIn_General_Author = doc.CreateAttribute("Author");
            // Author is a fixed literal, not a value from the view, so every General block this
            // writer makes carries the same author.
            attrIn_General_Author.Value = "Sytavik";
            generalNode.Attributes.Append(attrIn_General_Author);

            // 对应*_eng.xml中的General元素中的@Comment
            XmlAttribute attrIn_General_Comment = doc.CreateAttribute("Comment");
            attrIn_General_Comment.Value = description;
            generalNode.Attributes.Append(attrIn_General_Comment);

            // General is attached before ETH and AdvancedOptions, which makes it the first child
            // element.
            interfaceNode.AppendChild(generalNode);

            // 对应*_eng.xml中的ETH
            if (ethJToken != null)
            {
                // interfaceNode is passed as the parent, but the ETH writer's result is attached
                // here, and only if it is non-null. A key holding JSON null is a JValue rather
                // than C# null, so it still reaches the ETH writer.
                XmlNode ethNode = ETHXmlWriter.ToNode(doc, interfaceNode, ethJToken);
                if (ethNode != null)
                {
                    interfaceNode.AppendChild(ethNode);
                }
            }

            // 对应*_eng.xml中的AdvancedOptions
            XmlNode advNode = doc.CreateElement("AdvancedOptions");

            // 对应*_eng.xml中的AdvancedOptions元素中的InterfaceOptions元素
            XmlNode interfaceOptionsNode = doc.CreateElement("InterfaceOptions");

            // 对应*_eng.xml中的InterfaceOptions元素中的SupportDeviceReplacementWithoutExchangeableMedium
            XmlAttribute attrIn_InterfaceOptions_SupportDeviceReplacementWithoutExchangeableMedium = doc.CreateAttribute("SupportDeviceReplacementWithoutExchangeableMedium");
            // The three InterfaceOptions flags use "true" and "false" text, not the "1"/"0" used
            // by the flat writer.
            attrIn_InterfaceOptions_SupportDeviceReplacementWithoutExchangeableMedium.Value = supportDeviceReplacementWithoutExchangeableMedium ? "true" : "false";
            interfaceOptionsNode.Attributes.Append(attrIn_InterfaceOptions_SupportDeviceReplacementWithoutExchangeableMedium);

            // 对应*_eng.xml中的InterfaceOptions元素中的PermitOverwritingOfDeviceNamesOfAllAssignedIODevices
            XmlAttribute attrIn_InterfaceOptions_PermitOverwritingOfDeviceNamesOfAllAssignedIODevices = doc.CreateAttribute("PermitOverwritingOfDeviceNamesOfAllAssignedIODevices");
            attrIn_InterfaceOptions_PermitOverwritingOfDeviceNamesOfAllAssignedIODevices.Value = permitOverwritingOfDeviceNamesOfAllAssignedIODevices ? "true" : "false";
            interfaceOptionsNode.Attributes.Append(attrIn_InterfaceOptions_PermitOverwritingOfDeviceNamesOfAllAssignedIODevices);

            // 对应*_eng.xml中的InterfaceOptions元素中的UseIECV22LLDPMode
            XmlAttribute attrIn_InterfaceOptions_UseIECV22LLDPMode = doc.CreateAttribute("UseIECV2.2LLDPMode");
            // The attribute name contains a dot, UseIECV2.2LLDPMode, unlike the view key
            // UseIECV22LLDPMode. A dot is allowed inside an XML name, so CreateAttribute accepts
            // it.
            attrIn_InterfaceOptions_UseIECV22LLDPMode.Value = useIECV22LLDPMode ? "true" : "false";
            interfaceOptionsNode.Attributes.Append(attrIn_InterfaceOptions_UseIECV22LLDPMode);

            advNode.AppendChild(interfaceOptionsNode);

            // A PortList that is missing, is not an array (the as cast then gives null) or is
            // empty produces no Ports element at all.
            if (portJArray != null && portJArray.Count > 0)
            {
                // 对应*_eng.xml中的Ports
                XmlNode portListNode = doc.CreateElement("Ports");
                // Ports are built with advNode as the parent argument but are appended to the
                // Ports element here, keeping array order.
                List<XmlNode> portNodeList = PortXmlWriter.ToNode(doc, advNode, portJArray);
                if (portNodeList != null && portNodeList.Count > 0)
                {
                    foreach (XmlNode item in portNodeList)
                    {
                        portListNode.AppendChild(item);
                    }
                }
                // Ports is appended whenever PortList had items, so it ends up empty if the port
                // writer returned null.
                advNode.AppendChild(portListNode);
            }

            // The real-time settings are appended after Ports, so they come last inside
            // AdvancedOptions.
            if (settingJToken != null)
            {
                // 对应*_eng.xml中的RealTimeSettings
                XmlNode settingNode = SettingXmlWriter.ToNode(doc, advNode, settingJToken);
                if (settingNode != null)
                {
                    advNode.AppendChild(settingNode);
                }
            }

            // AdvancedOptions is always appended, even when it holds only InterfaceOptions.
            interfaceNode.AppendChild(advNode);
            log.Debug("转化完成");
            return interfaceNode;
        }
    }
}
