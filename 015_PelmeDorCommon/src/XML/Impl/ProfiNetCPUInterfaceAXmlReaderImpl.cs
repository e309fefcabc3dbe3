/*
 * Turns PROFINET controller interface XML elements into JSON view objects. The list overload walks
 * an XmlNodeList and hands each node to the single-node overload. That overload copies eight
 * attributes into a new JObject under fixed keys: three id, name and type texts, three flags
 * stored as booleans, the name, and the slot parsed as an integer under OrderNumber. A missing
 * attribute never raises an error; it becomes null, false or 0. The only state the class keeps is
 * a static logger, so calls do not affect one another.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET接口视图设备节点读取器
    /// </summary>
    [AppService(Name = "ProfiNetCPUInterfaceAXmlReader", Type = typeof(IProfiNetCPUInterfaceAXmlReader))]
    public class ProfiNetCPUInterfaceAXmlReaderImpl : IProfiNetCPUInterfaceAXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET控制器设备接口节点列表转化为PROFINET控制器设备接口视图列表
        /// </summary>
        /// <param name="interfaceNodeList">PROFINET控制器设备接口节点列表</param>
        /// <returns>PROFINET控制器设备接口视图列表</returns>
        public JArray ToView(XmlNodeList interfaceNodeList)
        {
            // Converts each node in document order and collects one view per node. The result is
            // null, not an empty array, when the list is null, has no nodes or produced no views,
            // so callers must test for null before iterating.
            log.Debug("将PROFINET控制器设备接口节点列表转化为PROFINET控制器设备接口视图列表...");
            JArray interfaceJArray = null;
            if (interfaceNodeList != null)
            {
                if (interfaceNodeList.Count > 0)
                {
                    interfaceJArray = new JArray();
                    JToken interfaceJToken = null;
                    foreach (XmlNode item in interfaceNodeList)
                    {
                        interfaceJToken = ToView(item);
                        if (interfaceJToken != null)
                        {
                            interfaceJArray.Add(interfaceJToken);
                        }
                    }
                }
            }
            log.Debug("转化完成");
            // Collapsing an empty array to null gives callers one "nothing to show" value for all
            // three empty cases.
            if (interfaceJArray != null && interfaceJArray.Count > 0)
                return interfaceJArray;
            return null;
        }

        /// <summary>
        /// 将PROFINET控制器设备接口节点转化为PROFINET控制器设备接口视图
        /// </summary>
        /// <param name="interfaceNode">PROFINET控制器设备接口节点</param>
        /// <returns>PROFINET控制器设备接口视图</returns>
        public JToken ToView(XmlNode interfaceNode)
        {
            // interfaceNode must be a non-null element, because its Attributes collection is read
            // directly. Lookups use the exact, case-sensitive attribute name and yield null when
            // the attribute is absent.
            log.Debug("将PROFINET控制器设备接口节点转化为PROFINET控制器设备接口视图...");
            // Every key below is set even when its attribute is missing, so code reading the view
            // can rely on all eight keys being present.
            JToken interfaceJToken = new JObject();

            // 1.对应DeviceAccess.xml中的@pn_id
            string pnId = null;
            XmlAttribute pnIdAttr = interfaceNode.Attributes["pn_id"];
            if (pnIdAttr != null)
            {
                pnId = pnIdAttr.Value;
            }
            interfaceJToken["PNId"] = pnId;

            // 2.对应DeviceAccess.xml中的@pn_name
            string pnName = null;
            XmlAttribute pnNameAttr = interfaceNode.Attributes["pn_name"];
            if (pnNameAttr != null)
            {
                pnName = pnNameAttr.Value;
            }
            interfaceJToken["PNName"] = pnName;

            // 3.对应DeviceAccess.xml中的@pn_type
            string pnType = null;
            XmlAttribute pnTypeAttr = interfaceNode.Attributes["pn_type"];
            if (pnTypeAttr != null)
            {
                pnType = pnTypeAttr.Value;
            }
            interfaceJToken["PNType"] = pnType;

            // 4.对应*_eng.xml中的@SupportDeviceReplacementWithoutExchangeableMedium
            bool supportDeviceReplacementWithoutExchangeableMedium = false;
            XmlAttribute supportDWEMAttr = interfaceNode.Attributes["SupportDeviceReplacementWithoutExchangeableMedium"];
            if (supportDWEMAttr != null)
            {
                string value = supportDWEMAttr.Value;
                // Only the exact text "1" counts as true; "0", "true", an empty string or a
                // missing attribute all give false. The interface writer emits "1" and "0", so the
                // flag survives a read-write-read cycle.
                supportDeviceReplacementWithoutExchangeableMedium = value == "1";
            }
            interfaceJToken["SupportDeviceReplacementWithoutExchangeableMedium"] = supportDeviceReplacementWithoutExchangeableMedium;

            // 5.对应*_eng.xml中的@PermitOverwritingOfDeviceNamesOfAllAssignedIODevices
            bool permitOverwritingOfDeviceNamesOfAllAssignedIODevices = false;
            XmlAttribute permitODNAIODAttr = interfaceNode.Attributes["PermitOverwritingOfDeviceNamesOfAllAssignedIODevices"];
            if (permitODNAIODAttr != null)
            {
                string value = permitODNAIODAttr.Value;
                permitOverwritingOfDeviceNamesOfAllAssignedIODevices = value == "1";
            }
            interfaceJToken["PermitOverwritingOfDeviceNamesOfAllAssignedIODevices"] = permitOverwritingOfDeviceNamesOfAllAssignedIODevices;

            // 6.对应*_eng.xml中的@UseIECV22LLDPMode
            bool useIECV22LLDPMode = false;
            XmlAttribute useIECV22LLDPModeAttr = interfaceNode.Attributes["UseIECV22LLDPMode"];
            if (useIECV22LLDPModeAttr != null)
            {
                string value = useIECV22LLDPModeAttr.Value;
                useIECV22LLDPMode = value == "1";
            }
            interfaceJToken["UseIECV22LLDPMode"] = useIECV22LLDPMode;

            // 7.对应DeviceAccess.xml中的@name
            string name = null;
            XmlAttribute nameAttr = interfaceNode.Attributes["name"];
            if (nameAttr != null)
            {
                name = nameAttr.Value;
            }
            interfaceJToken["Name"] = name;

            // 8.对应DeviceAccess.xml中的@slot
            int orderNumber = 0;
            // The slot attribute is stored under OrderNumber as an int, and 0 results when the
            // attribute is missing, empty or not a valid int.
            XmlAttribute slotAttr = interfaceNode.Attributes["slot"];
            if (slotAttr != null)
            {
                string value = slotAttr.Value;
                if (!String.IsNullOrEmpty(value))
                {
                    try
                    {
                        // int.Parse accepts surrounding whitespace and a sign, so " 3 " gives 3
                        // and "-1" gives -1. "abc" throws FormatException, and "99999999999"
                        // throws OverflowException because it is beyond int range.
                        orderNumber = int.Parse(value);
                    }
                    catch (Exception e)
                    {
                        // A parse failure is logged and swallowed, leaving OrderNumber at 0, so
                        // one bad slot does not stop the rest of the list from converting.
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            interfaceJToken["OrderNumber"] = orderNumber;
            log.Debug("转化完成");
            return interfaceJToken;
        }
    }
}
