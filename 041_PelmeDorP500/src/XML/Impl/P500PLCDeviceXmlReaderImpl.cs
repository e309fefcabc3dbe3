/*
 * Turns DEV elements from the P500 configuration XML into JSON device views, using the same keys
 * the builder reads and the writer emits. The list overload maps each node through the single-node
 * overload and returns null instead of an empty array. Each attribute falls back to a default when
 * absent: null for name, slave_addr and timeout, 10 for interval, 100 for scan_rate, false for
 * changed and 0 for slot. The Modbus byte-order, codec and function-code settings also get fixed
 * defaults and are read without warnings. GRP children become VariableGroupList and GROUP children
 * become GroupList, through the two injected group readers.
 */
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.XML;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Name = "P500PLCDeviceXmlReader", Type = typeof(IP500PLCDeviceXmlReader))]
    public class P500PLCDeviceXmlReaderImpl : IP500PLCDeviceXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Converts GRP child elements into the VariableGroupList.
        /// </summary>
        [AppResource("PLCVariableGroupXmlReader")]
        public IPLCVariableGroupXmlReader GroupXmlReader;

        /// <summary>
        /// Converts GROUP child elements into the GroupList.
        /// </summary>
        [AppResource("ModBusVariableGroupXmlReader")]
        public IModBusVariableGroupXmlReader GroupService;

        #region IP500PLCDeviceXmlReader 接口实现
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将PLC设备节点列表转化为PLC设备视图列表...");

            JArray deviceViewArray = new JArray();

            // A null list makes this foreach throw.
            foreach (XmlNode deviceNode in param)
            {
                // The single-node overload returns a new object or throws, so each node yields one
                // entry.
                JToken deviceView = ToView(deviceNode);
                if (deviceView != null)
                {
                    deviceViewArray.Add(deviceView);
                }
            }

            log.Debug("转化完成");

            if (deviceViewArray.Count > 0)
            {
                return deviceViewArray;
            }
            return null;
        }

        public JToken ToView(XmlNode param)
        {
            log.Debug("将PLC设备节点转化为PLC设备视图...");

            JToken deviceView = new JObject();

            string name = null;
            // Attribute lookup is by exact, case-sensitive name; a missing attribute leaves null
            // and logs a warning.
            XmlAttribute nameAttribute = param.Attributes["name"];
            if (nameAttribute != null)
            {
                name = nameAttribute.Value;
            }
            else
            {
                log.Warn("无法获取PLC设备节点的name属性");
            }
            deviceView["Name"] = name;

            string slaveId = null;
            XmlAttribute slaveIdAttribute = param.Attributes["slave_addr"];
            if (slaveIdAttribute != null)
            {
                slaveId = slaveIdAttribute.Value;
            }
            else
            {
                log.Warn("无法获取PLC设备节点的slave_addr属性");
            }
            deviceView["SlaveId"] = slaveId;

            string timeout = null;
            XmlAttribute timeoutAttribute = param.Attributes["timeout"];
            if (timeoutAttribute != null)
            {
                timeout = timeoutAttribute.Value;
            }
            else
            {
                log.Warn("无法获取PLC设备节点的timeout属性");
            }
            deviceView["Timeout"] = timeout;

            // Unlike name, slave_addr and timeout, a missing interval falls back to 10 rather than
            // null; values are kept as strings and not checked.
            string interval = "10";
            XmlAttribute intervalAttribute = param.Attributes["interval"];
            if (intervalAttribute != null)
            {
                interval = intervalAttribute.Value;
            }
            else
            {
                log.Warn("无法获取PLC设备节点的interval属性");
            }
            deviceView["Interval"] = interval;

            // A missing scan_rate falls back to 100 and still logs a warning.
            string scanRate = "100";
            XmlAttribute scanRateAttribute = param.Attributes["scan_rate"];
            if (scanRateAttribute != null)
            {
                scanRate = scanRateAttribute.Value;
            }
            else
            {
                log.Warn("无法获取PLC设备节点的scanRate属性");
            }
            deviceView["ScanRate"] = scanRate;

            bool changed = false;
            XmlAttribute changedAttribute = param.Attributes["changed"];
            if (changedAttribute != null)
            {
                // Only the exact value 1 counts as true; true, 01 or any other text stays false,
                // matching the 1 or 0 the writer emits.
                if (changedAttribute.Value == "1")
                {
                    changed = true;
                }
            }
            else
            {
                log.Warn("无法获取PLC设备节点的changed属性");
            }
            deviceView["Changed"] = changed;

            int orderNumber = 0;
            XmlAttribute orderNumberAttribute = param.Attributes["slot"];
            if (orderNumberAttribute != null)
            {
                string orderNumberString = orderNumberAttribute.Value;
                if (orderNumberString != null && orderNumberString.Length > 0)
                {
                    // int.Parse throws on text such as 3a or an out-of-range number; a slot of 2
                    // becomes OrderNumber 2, and an empty value keeps 0.
                    orderNumber = int.Parse(orderNumberString);
                }
                else
                {
                    log.Warn("无法获取PLC设备节点的slot属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取PLC设备节点的slot属性");
            }
            deviceView["OrderNumber"] = orderNumber;

            // Defaults used when the Modbus attributes are absent; these lookups log nothing, so
            // devices without them produce no warnings.
            string byte16Order = "1";
            string byte32Order = "1";
            string byte64Order = "1";
            string stringOrder = "1";
            string stringEncode = "0";
            string writeSingleCoilCode = "5";
            string writeSingleHoldCode = "6";

            XmlAttribute byte16OrderAttribute = param.Attributes["byte16_order"];
            if (byte16OrderAttribute != null)
            {
                byte16Order = byte16OrderAttribute.Value;
            }

            XmlAttribute byte32OrderAttribute = param.Attributes["byte32_order"];
            if (byte32OrderAttribute != null)
            {
                byte32Order = byte32OrderAttribute.Value;
            }

            XmlAttribute byte64OrderAttribute = param.Attributes["byte64_order"];
            if (byte64OrderAttribute != null)
            {
                byte64Order = byte64OrderAttribute.Value;
            }

            XmlAttribute stringOrderAttribute = param.Attributes["str_order"];
            if (stringOrderAttribute != null)
            {
                stringOrder = stringOrderAttribute.Value;
            }

            XmlAttribute stringEncodeAttribute = param.Attributes["str_codec"];
            if (stringEncodeAttribute != null)
            {
                stringEncode = stringEncodeAttribute.Value;
            }

            XmlAttribute writeSingleCoilCodeAttribute = param.Attributes["w_coil_fuc"];
            if (writeSingleCoilCodeAttribute != null)
            {
                writeSingleCoilCode = writeSingleCoilCodeAttribute.Value;
            }

            XmlAttribute writeSingleHoldCodeAttribute = param.Attributes["w_hold_fuc"];
            if (writeSingleHoldCodeAttribute != null)
            {
                writeSingleHoldCode = writeSingleHoldCodeAttribute.Value;
            }
            
            deviceView["Byte16Order"] = byte16Order;
            deviceView["Byte32Order"] = byte32Order;
            deviceView["Byte64Order"] = byte64Order;
            deviceView["StringOrder"] = stringOrder;
            deviceView["StringEncode"] = stringEncode;
            deviceView["WriteSingleCoilCode"] = writeSingleCoilCode;
            deviceView["WriteSingleHoldCode"] = writeSingleHoldCode;

            // SelectNodes with a bare name matches only direct GRP children of this DEV element.
            XmlNodeList variableGroupNodeList = param.SelectNodes("GRP");
            if (variableGroupNodeList != null && variableGroupNodeList.Count > 0)
            {
                JArray variableGroupViewArray = GroupXmlReader.ToView(variableGroupNodeList);
                if (variableGroupNodeList != null && variableGroupNodeList.Count > 0)
                {
                    deviceView["VariableGroupList"] = variableGroupViewArray;
                }
            }
            else
            {
                log.Warn("无法获取PLC变量分组列表");
            }

            // Unlike GRP, an absent GROUP list logs no warning; GroupList is set only when the
            // reader returns a non-empty array.
            XmlNodeList groupNodeList = param.SelectNodes("GROUP");
            if (groupNodeList != null && groupNodeList.Count > 0)
            {
                JArray groupViewArray = GroupService.ToView(groupNodeList);
                if (groupViewArray != null && groupViewArray.Count > 0)
                {
                    deviceView["GroupList"] = groupViewArray;
                }
            }

            log.Debug("转化完成");

            return deviceView;
        }
        #endregion
    }
}
