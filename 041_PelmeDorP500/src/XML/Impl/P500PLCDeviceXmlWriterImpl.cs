/*
 * Turns JSON device views back into DEV elements, mirroring the reader's attribute names. The list
 * overload maps each view through the single-node overload and returns null instead of an empty
 * list. Each DEV gets the full fixed set of attributes whether or not the view has the matching
 * key, plus grp_count, which the reader does not read back. Child group elements come from the two
 * injected group writers, which receive the new DEV as their parent, and the returned nodes are
 * appended here. Neither overload attaches the DEV element to parentNode, so the caller must
 * append what is returned.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.XML;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Name = "P500PLCDeviceXmlWriter", Type = typeof(IP500PLCDeviceXmlWriter))]
    public class P500PLCDeviceXmlWriterImpl : IP500PLCDeviceXmlWriter
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Writes the VariableGroupList entries as child elements.
        /// </summary>
        [AppResource("PLCVariableGroupXmlWriter")]
        public IPLCVariableGroupXmlWriter GroupXmlWriter;

        /// <summary>
        /// Writes the GroupList entries as child elements.
        /// </summary>
        [AppResource("ModBusVariableGroupXmlWriter")]
        public IModBusVariableGroupXmlWriter GroupService;

        #region IP500PLCDeviceXmlWriter 接口实现
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray deviceJArray)
        {
            log.Debug("将PLC设备视图列表转化为PLC设备节点列表...");

            List<XmlNode> deviceNodeList = new List<XmlNode>();

            // A null array makes this foreach throw.
            foreach (JToken deviceView in deviceJArray)
            {
                XmlNode deviceNode = ToNode(doc, parentNode, deviceView);
                if (deviceNode != null)
                {
                    deviceNodeList.Add(deviceNode);
                }
            }

            log.Debug("转化完成");

            if (deviceNodeList.Count > 0)
            {
                return deviceNodeList;
            }
            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken)
        {
            log.Debug("将串行端口设备视图转化为串行端口设备节点...");

            // The element belongs to doc but is not yet in the tree; parentNode is not used in
            // this overload.
            XmlNode deviceNode = doc.CreateElement("DEV");

            // Value<string> converts numeric JSON values to text and gives null for missing keys.
            string name = deviceJToken.Value<string>("Name");
            XmlAttribute nameAttribute = doc.CreateAttribute("name");
            nameAttribute.Value = name;
            deviceNode.Attributes.Append(nameAttribute);

            string slaveId = deviceJToken.Value<string>("SlaveId");
            XmlAttribute slaveIdAttribute = doc.CreateAttribute("slave_addr");
            slaveIdAttribute.Value = slaveId;
            deviceNode.Attributes.Append(slaveIdAttribute);

            string timeout = deviceJToken.Value<string>("Timeout");
            XmlAttribute timeoutAttribute = doc.CreateAttribute("timeout");
            timeoutAttribute.Value = timeout;
            deviceNode.Attributes.Append(timeoutAttribute);

            string interval = deviceJToken.Value<string>("Interval");
            XmlAttribute intervalAttribute = doc.CreateAttribute("interval");
            intervalAttribute.Value = interval;
            deviceNode.Attributes.Append(intervalAttribute);

            string scanRate = deviceJToken.Value<string>("ScanRate");
            XmlAttribute scanRateAttribute = doc.CreateAttribute("scan_rate");
            scanRateAttribute.Value = scanRate;
            deviceNode.Attributes.Append(scanRateAttribute);

            // The bool is written as 1 or 0, and the reader treats only 1 as true; a missing
            // Changed key reads as false.
            bool changed = deviceJToken.Value<bool>("Changed");
            XmlAttribute changedAttribute = doc.CreateAttribute("changed");
            string changedValue = "0";
            if (changed)
            {
                changedValue = "1";
            }
            changedAttribute.Value = changedValue;
            deviceNode.Attributes.Append(changedAttribute);

            // The builder stores Count as a number, which is written as its text, so 3 becomes 3
            // in grp_count; devices without groups have no Count key.
            string count = deviceJToken.Value<string>("Count");
            XmlAttribute countAttribute = doc.CreateAttribute("grp_count");
            countAttribute.Value = count;
            deviceNode.Attributes.Append(countAttribute);

            // OrderNumber becomes slot, which the reader parses back with int.Parse; an integer 2
            // is written as 2.
            string orderNumber = deviceJToken.Value<string>("OrderNumber");
            XmlAttribute orderNumberAttribute = doc.CreateAttribute("slot");
            orderNumberAttribute.Value = orderNumber;
            deviceNode.Attributes.Append(orderNumberAttribute);

            // The Modbus settings are written for every device, Modbus or not.
            string byte16Order = deviceJToken.Value<string>("Byte16Order");
            XmlAttribute byte16OrderAttribute = doc.CreateAttribute("byte16_order");
            byte16OrderAttribute.Value = byte16Order;
            deviceNode.Attributes.Append(byte16OrderAttribute);

            string byte32Order = deviceJToken.Value<string>("Byte32Order");
            XmlAttribute byte32OrderAttribute = doc.CreateAttribute("byte32_order");
            byte32OrderAttribute.Value = byte32Order;
            deviceNode.Attributes.Append(byte32OrderAttribute);

            string byte64Order = deviceJToken.Value<string>("Byte64Order");
            XmlAttribute byte64OrderAttribute = doc.CreateAttribute("byte64_order");
            byte64OrderAttribute.Value = byte64Order;
            deviceNode.Attributes.Append(byte64OrderAttribute);

            string stringRrder = deviceJToken.Value<string>("StringOrder");
            XmlAttribute stringOrderAttribute = doc.CreateAttribute("str_order");
            stringOrderAttribute.Value = stringRrder;
            deviceNode.Attributes.Append(stringOrderAttribute);

            string stringEncode = deviceJToken.Value<string>("StringEncode");
            XmlAttribute stringEncodeAttribute = doc.CreateAttribute("str_codec");
            stringEncodeAttribute.Value = stringEncode;
            deviceNode.Attributes.Append(stringEncodeAttribute);

            string writeSingleCoilCode = deviceJToken.Value<string>("WriteSingleCoilCode");
            XmlAttribute writeSingleCoilCodeAttribute = doc.CreateAttribute("w_coil_fuc");
            writeSingleCoilCodeAttribute.Value = writeSingleCoilCode;
            deviceNode.Attributes.Append(writeSingleCoilCodeAttribute);

            string writeSingleHoldCode = deviceJToken.Value<string>("WriteSingleHoldCode");
            XmlAttribute writeSingleHoldCodeAttribute = doc.CreateAttribute("w_hold_fuc");
            writeSingleHoldCodeAttribute.Value = writeSingleHoldCode;
            deviceNode.Attributes.Append(writeSingleHoldCodeAttribute);

            // VariableGroupList children are appended before any GroupList children; the builder
            // sets only one of the two per device, depending on brand.
            JArray variableGroupViewArray = deviceJToken["VariableGroupList"] as JArray;
            if (variableGroupViewArray != null && variableGroupViewArray.Count > 0)
            {
                // deviceNode is passed in as the parent, but the returned nodes are appended to it
                // here.
                List<XmlNode> blockNodeList = GroupXmlWriter.ToNode(doc, deviceNode, variableGroupViewArray);
                if (blockNodeList != null && blockNodeList.Count > 0)
                {
                    foreach (XmlNode blockNode in blockNodeList)
                    {
                        deviceNode.AppendChild(blockNode);
                    }
                }
            }

            JArray groupViewArray = deviceJToken["GroupList"] as JArray;
            if (groupViewArray != null && groupViewArray.Count > 0)
            {
                List<XmlNode> groupNodeList = GroupService.ToNode(doc, deviceNode, groupViewArray);
                if (groupNodeList != null && groupNodeList.Count > 0)
                {
                    foreach (XmlNode groupNode in groupNodeList)
                    {
                        deviceNode.AppendChild(groupNode);
                    }
                }
            }

            log.Debug("转化完成");

            return deviceNode;
        }
        #endregion
    }
}
