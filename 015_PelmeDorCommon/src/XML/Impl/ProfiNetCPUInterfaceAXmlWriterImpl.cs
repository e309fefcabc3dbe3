/*
 * Builds flat Interface XML elements from JSON interface views, the reverse of the interface
 * reader's eight keys. The list overload feeds each array item to the single-item overload. That
 * overload creates one Interface element in the given document and appends attributes in a fixed
 * order: pn_id, pn_name, pn_type, the three flags as "1" or "0", name and slot. Neither method
 * inserts anything into the document or into parentNode; the caller decides where the returned
 * nodes go.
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
    /// PROFINET接口视图设备节点写入器
    /// </summary>
    [AppService(Name = "ProfiNetCPUInterfaceAXmlWriter", Type = typeof(IProfiNetCPUInterfaceAXmlWriter))]
    public class ProfiNetCPUInterfaceAXmlWriterImpl : IProfiNetCPUInterfaceAXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET控制器设备接口视图列表转化为PROFINET控制器设备接口节点列表
        /// </summary>
        /// <param name="doc">PROFINET工程源文件XML对象</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="interfaceJArray">PROFINET控制器设备接口视图列表</param>
        /// <returns>PROFINET控制器设备接口节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray interfaceJArray)
        {
            // Returns one node per view in array order. It returns null rather than an empty list
            // when the array is null or empty, matching the reader's convention, so callers check
            // for null before appending.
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
                        // item is typed JToken, so this call resolves to the single-view overload
                        // even if an element of the array is itself an array.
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
            // doc must be non-null because it creates every element and attribute here. The
            // element it creates belongs to doc but stays outside the document tree until a caller
            // appends it.
            log.Debug("将PROFINET控制器设备接口视图转化为PROFINET控制器设备接口节点...");
            XmlNode interfaceNode = doc.CreateElement("Interface");
            // 1.PROFINET接口标识符，对应DeviceAccess.xml中的@pn_id
            string pnId = interfaceJToken.Value<string>("PNId");
            // 2.PROFINET接口通信服务名，对应DeviceAccess.xml中的@pn_name
            string pnName = interfaceJToken.Value<string>("PNName");
            // 3.PROFINET通信服务设备类型，对应DeviceAccess.xml中的@pn_type
            string pnType = interfaceJToken.Value<string>("PNType");
            // 4.是否支持可交换设备的无介质更换，对应*_eng.xml中的@SupportDeviceReplacementWithoutExchangeableMedium
            bool supportDeviceReplacementWithoutExchangeableMedium = interfaceJToken.Value<bool>("SupportDeviceReplacementWithoutExchangeableMedium");
            // 5.是否允许以太网接口设备覆盖所有分配的PROFINETIO设备的名称，对应*_eng.xml中的@PermitOverwritingOfDeviceNamesOfAllAssignedIODevices
            bool permitOverwritingOfDeviceNamesOfAllAssignedIODevices = interfaceJToken.Value<bool>("PermitOverwritingOfDeviceNamesOfAllAssignedIODevices");
            // 6.设备是否将LLDP版本设置为IECV2.2，对应*_eng.xml中的@UseIECV22LLDPMode
            bool useIECV22LLDPMode = interfaceJToken.Value<bool>("UseIECV22LLDPMode");
            // 7.PROFINET设备名称，对应DeviceAccess.xml中的@name
            string name = interfaceJToken.Value<string>("Name");
            // 8.订货号，对应DeviceAccess.xml中的@slot
            string orderNumber = interfaceJToken.Value<string>("OrderNumber");

            // 对应DeviceAccess.xml中的@pn_id
            XmlAttribute attrIn_Interface_PNId = doc.CreateAttribute("pn_id");
            // The Value<string> and Value<bool> reads above return null or false for a key the
            // view lacks, so a sparse view still yields all eight attributes. String values are
            // set exactly as read.
            attrIn_Interface_PNId.Value = pnId;
            interfaceNode.Attributes.Append(attrIn_Interface_PNId);

            // 对应DeviceAccess.xml中的@pn_name
            XmlAttribute attrIn_Interface_PNName = doc.CreateAttribute("pn_name");
            attrIn_Interface_PNName.Value = pnName;
            interfaceNode.Attributes.Append(attrIn_Interface_PNName);

            // 对应DeviceAccess.xml中的@pn_type
            XmlAttribute attrIn_Interface_PNTypet = doc.CreateAttribute("pn_type");
            attrIn_Interface_PNTypet.Value = pnType;
            interfaceNode.Attributes.Append(attrIn_Interface_PNTypet);

            // 对应*_eng.xml中的@SupportDeviceReplacementWithoutExchangeableMedium
            XmlAttribute attrIn_Interface_SupportDeviceReplacementWithoutExchangeableMedium = doc.CreateAttribute("SupportDeviceReplacementWithoutExchangeableMedium");
            // Flags are written as "1" or "0". The interface reader turns "1" back into true and
            // anything else into false, so the pair round-trips.
            attrIn_Interface_SupportDeviceReplacementWithoutExchangeableMedium.Value = supportDeviceReplacementWithoutExchangeableMedium ? "1" : "0";
            interfaceNode.Attributes.Append(attrIn_Interface_SupportDeviceReplacementWithoutExchangeableMedium);

            // 对应*_eng.xml中的@PermitOverwritingOfDeviceNamesOfAllAssignedIODevices
            XmlAttribute attrIn_Interface_PermitOverwritingOfDeviceNamesOfAllAssignedIODevices = doc.CreateAttribute("PermitOverwritingOfDeviceNamesOfAllAssignedIODevices");
            attrIn_Interface_PermitOverwritingOfDeviceNamesOfAllAssignedIODevices.Value = permitOverwritingOfDeviceNamesOfAllAssignedIODevices ? "1" : "0";
            interfaceNode.Attributes.Append(attrIn_Interface_PermitOverwritingOfDeviceNamesOfAllAssignedIODevices);

            // 对应*_eng.xml中的@UseIECV22LLDPMode
            XmlAttribute attrIn_Interface_UseIECV22LLDPMode = doc.CreateAttribute("UseIECV22LLDPMode");
            attrIn_Interface_UseIECV22LLDPMode.Value = useIECV22LLDPMode ? "1" : "0";
            interfaceNode.Attributes.Append(attrIn_Interface_UseIECV22LLDPMode);

            // 对应DeviceAccess.xml中的@name
            XmlAttribute attrIn_Interface_Name = doc.CreateAttribute("name");
            attrIn_Interface_Name.Value = name;
            interfaceNode.Attributes.Append(attrIn_Interface_Name);

            // 对应DeviceAccess.xml中的@slot
            XmlAttribute attrIn_Interface_Slot = doc.CreateAttribute("slot");
            // OrderNumber is read as a string, so an integer the reader stored, for example 3,
            // comes back as the text "3" in the slot attribute.
            attrIn_Interface_Slot.Value = orderNumber;
            interfaceNode.Attributes.Append(attrIn_Interface_Slot);
            log.Debug("转化完成");
            return interfaceNode;
        }
    }
}
