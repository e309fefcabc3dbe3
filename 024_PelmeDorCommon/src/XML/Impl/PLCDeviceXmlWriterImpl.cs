/*
 * Writes JSON device views back to XML: each view becomes a new DEV element whose name,
 * slave_addr, timeout, grp_count and slot attributes come from the Name, SlaveId, Timeout, Count
 * and OrderNumber keys, and whose GRP children are built by the injected group writer. The new
 * elements are not appended to parentNode here; the list is returned for the caller to attach.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using NLog;
using Newtonsoft.Json.Linq;



namespace PelmeDor.Common.XML.Impl {

    [AppService(Name = "PLCDeviceXmlWriter", Type = typeof(IPLCDeviceXmlWriter))]
    public class PLCDeviceXmlWriterImpl : IPLCDeviceXmlWriter {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("PLCVariableGroupXmlWriter")]
        public IPLCVariableGroupXmlWriter GroupXmlWriter;

        /// <summary>
        /// An empty array yields null rather than an empty list.
        /// </summary>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray deviceJArray) {
            log.Debug("将PLC设备视图列表转化为PLC设备节点列表...");
            List<XmlNode> nodeList = new List<XmlNode>();
            foreach(JToken deviceJToken in deviceJArray) {
                XmlNode deviceNode = ToNode(doc, parentNode, deviceJToken);

                if(deviceNode != null) {
                    nodeList.Add(deviceNode);
                }
            }
            log.Debug("转化完成");

            if(nodeList.Count > 0) {
                return nodeList;
            }

            return null;
        }

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken) {
            log.Debug("将串行端口设备视图转化为串行端口设备节点...");
            XmlNode deviceNode = doc.CreateElement("DEV");

            String name = deviceJToken.Value<String>("Name");
            XmlAttribute nameAttribute = doc.CreateAttribute("name");
            nameAttribute.Value = name;
            deviceNode.Attributes.Append(nameAttribute);

            String slaveId = deviceJToken.Value<String>("SlaveId");
            XmlAttribute slaveIdAttribute = doc.CreateAttribute("slave_addr");
            slaveIdAttribute.Value = slaveId;
            deviceNode.Attributes.Append(slaveIdAttribute);

            String timeout = deviceJToken.Value<String>("Timeout");
            XmlAttribute timeoutAttribute = doc.CreateAttribute("timeout");
            timeoutAttribute.Value = timeout;
            deviceNode.Attributes.Append(timeoutAttribute);

            // The device reader never sets Count, so grp_count gets its value only from views that
            // added Count elsewhere.
            String count = deviceJToken.Value<String>("Count");
            XmlAttribute countAttribute = doc.CreateAttribute("grp_count");
            countAttribute.Value = count;
            deviceNode.Attributes.Append(countAttribute);

            // Value<String> turns the reader's integer OrderNumber into text, so 3 is written as
            // slot="3".
            String orderNumber = deviceJToken.Value<String>("OrderNumber");
            XmlAttribute orderNumberAttribute = doc.CreateAttribute("slot");
            orderNumberAttribute.Value = orderNumber;
            deviceNode.Attributes.Append(orderNumberAttribute);

            // A missing or non-array VariableGroupList leaves the device without GRP children.
            JArray groupJArray = deviceJToken["VariableGroupList"] as JArray;
            if(groupJArray != null && groupJArray.Count > 0) {
                // Group nodes come back in array order and are appended to deviceNode in that
                // order.
                List<XmlNode> groupNodeList = GroupXmlWriter.ToNode(doc, deviceNode, groupJArray);
                if(groupNodeList != null && groupNodeList.Count > 0) {
                    foreach(XmlNode groupNode in groupNodeList) {
                        deviceNode.AppendChild(groupNode);
                    }
                }
            }

            log.Debug("转化完成");
            return deviceNode;
        }
    }
}
