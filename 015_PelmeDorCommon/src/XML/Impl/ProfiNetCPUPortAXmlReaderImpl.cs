/*
 * Converts PROFINET port XML elements into JSON view objects. The list overload hands each node to
 * the single-node overload and returns null instead of an empty array. The single-node overload
 * copies PortNumber, TransmissionRate and name as text, Monitor and EnableAutonegotiation as
 * booleans, and slot as an integer under OrderNumber. Absent attributes become null, false or 0,
 * so every view carries all six keys.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET端口视图设备节点读取器
    /// </summary>
    [AppService(Name = "ProfiNetCPUPortAXmlReader", Type = typeof(IProfiNetCPUPortAXmlReader))]
    public class ProfiNetCPUPortAXmlReaderImpl : IProfiNetCPUPortAXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET控制器设备端口节点列表转化为PROFINET控制器设备端口视图列表
        /// </summary>
        /// <param name="portNodeList">PROFINET控制器设备端口节点列表</param>
        /// <returns>PROFINET控制器设备端口视图列表</returns>
        public JArray ToView(XmlNodeList portNodeList)
        {
            // The result is null when the list is null, is empty or yields no views; otherwise the
            // views follow node order.
            log.Debug("将PROFINET控制器设备端口节点列表转化为PROFINET控制器设备端口视图列表...");
            JArray portJArray = null;
            if (portNodeList != null)
            {
                if (portNodeList.Count > 0)
                {
                    portJArray = new JArray();
                    JToken portJToken = null;
                    foreach (XmlNode item in portNodeList)
                    {
                        portJToken = ToView(item);
                        if (portJToken != null)
                        {
                            portJArray.Add(portJToken);
                        }
                    }
                }
            }
            log.Debug("转化完成");
            if (portJArray != null && portJArray.Count > 0)
                return portJArray;
            return null;
        }

        /// <summary>
        /// 将PROFINET控制器设备端口节点转化为PROFINET控制器设备端口视图
        /// </summary>
        /// <param name="portNode">PROFINET控制器设备端口节点</param>
        /// <returns>PROFINET控制器设备端口视图</returns>
        public JToken ToView(XmlNode portNode)
        {
            // portNode must be a non-null element, because its Attributes collection is read
            // directly. Lookups use the exact, case-sensitive attribute name.
            log.Debug("将PROFINET控制器设备端口节点转化为PROFINET控制器设备端口视图...");
            JToken portJToken = new JObject();

            // 1.对应DeviceAccess.xml中的@PortNumber
            string portNumber = null;
            XmlAttribute portNumberAttr = portNode.Attributes["PortNumber"];
            if (portNumberAttr != null)
            {
                portNumber = portNumberAttr.Value;
            }
            // PortNumber stays text, so a value such as "1" is kept as the string "1" rather than
            // a number.
            portJToken["PortNumber"] = portNumber;

            // 2.对应DeviceAccess.xml中的@TransmissionRate
            string transmissionRate = null;
            XmlAttribute transmissionRateAttr = portNode.Attributes["TransmissionRate"];
            if (transmissionRateAttr != null)
            {
                transmissionRate = transmissionRateAttr.Value;
            }
            portJToken["TransmissionRate"] = transmissionRate;

            // 3.对应DeviceAccess.xml中的@Monitor
            bool monitor = false;
            XmlAttribute monitorAttr = portNode.Attributes["Monitor"];
            if (monitorAttr != null)
            {
                string value = monitorAttr.Value;
                // Only "1" gives true; "0", "true" or a missing attribute give false. This matches
                // the "1"/"0" form the flat port writer emits.
                monitor = value == "1";
            }
            portJToken["Monitor"] = monitor;

            // 4.对应DeviceAccess.xml中的@EnableAutonegotiation
            bool enableAutonegotiation = false;
            XmlAttribute enableAutonegotiationAttr = portNode.Attributes["EnableAutonegotiation"];
            if (enableAutonegotiationAttr != null)
            {
                string value = enableAutonegotiationAttr.Value;
                enableAutonegotiation = value == "1";
            }
            portJToken["EnableAutonegotiation"] = enableAutonegotiation;

            // 5.对应DeviceAccess.xml中的@name
            string name = null;
            XmlAttribute nameAttr = portNode.Attributes["name"];
            if (nameAttr != null)
            {
                name = nameAttr.Value;
            }
            portJToken["Name"] = name;

            // 6.对应DeviceAccess.xml中的@slot
            int orderNumber = 0;
            // slot is stored under OrderNumber as an int, and 0 results when it is missing, empty
            // or not a valid int.
            XmlAttribute slotAttr = portNode.Attributes["slot"];
            if (slotAttr != null)
            {
                string value = slotAttr.Value;
                if (!String.IsNullOrEmpty(value))
                {
                    try
                    {
                        // For example, "2" gives 2, while "2a" throws FormatException and a value
                        // beyond int range throws OverflowException.
                        orderNumber = int.Parse(value);
                    }
                    catch (Exception e)
                    {
                        // The failure is logged and the port keeps OrderNumber 0, so the rest of
                        // the list still converts.
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            portJToken["OrderNumber"] = orderNumber;

            log.Debug("转化完成");
            return portJToken;
        }
    }
}
