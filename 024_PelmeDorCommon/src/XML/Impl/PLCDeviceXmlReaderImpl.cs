/*
 * Reads PLC device elements into JSON views: the list form converts each node and collects the
 * results, while the single form copies the name, slave_addr and timeout attributes as strings,
 * parses slot into an integer OrderNumber, and hands child GRP elements to the injected group
 * reader. That reader in turn uses the variable reader, so one call yields a device, group and
 * variable tree.
 */
using System;
using System.Xml;

using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using NLog;
using Newtonsoft.Json.Linq;



namespace PelmeDor.Common.XML.Impl {
    [AppService(Name = "PLCDeviceXmlReader", Type = typeof(IPLCDeviceXmlReader))]
    public class PLCDeviceXmlReaderImpl : IPLCDeviceXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("PLCVariableGroupXmlReader")]
        public IPLCVariableGroupXmlReader GroupXmlReader;

        /// <summary>
        /// The single-node form never returns null, so every node is kept; an empty list gives null
        /// instead of an empty array.
        /// </summary>
        public JArray ToView(XmlNodeList param) {
            log.Debug("将PLC设备节点列表转化为PLC设备视图列表...");

            JArray deviceJArray = new JArray();
            foreach(XmlNode deviceNode in param) {
                JToken deviceJToken = ToView(deviceNode);

                if(deviceJToken != null) {
                    deviceJArray.Add(deviceJToken);
                }
            }
            log.Debug("转化完成");

            if(deviceJArray.Count > 0) {
                return deviceJArray;
            }

            return null;
        }

        public JToken ToView(XmlNode param) {
            log.Debug("将PLC设备节点转化为PLC设备视图...");

            JToken deviceJToken = new JObject();

            String name = null;
            // Attributes is null for non-element nodes, so each node must be an element; a missing
            // attribute stores a JSON null and logs a warning.
            XmlAttribute nameAttribute = param.Attributes["name"];
            if(nameAttribute != null) {
                name = nameAttribute.Value;
            } else {
                log.Warn("无法获取PLC设备节点的name属性");
            }
            deviceJToken["Name"] = name;

            String slaveId = null;
            XmlAttribute slaveIdAttribute = param.Attributes["slave_addr"];
            if(slaveIdAttribute != null) {
                slaveId = slaveIdAttribute.Value;
            } else {
                log.Warn("无法获取PLC设备节点的slave_addr属性");
            }
            deviceJToken["SlaveId"] = slaveId;

            String timeout = null;
            XmlAttribute timeoutAttribute = param.Attributes["timeout"];
            if(timeoutAttribute != null) {
                timeout = timeoutAttribute.Value;
            } else {
                log.Warn("无法获取PLC设备节点的timeout属性");
            }
            deviceJToken["Timeout"] = timeout;

            // A missing or empty slot leaves OrderNumber at 0; Int32.Parse turns "3" into 3 but
            // throws on text such as "A3".
            int orderNumber = 0;
            XmlAttribute orderNumberAttribute = param.Attributes["slot"];
            if(orderNumberAttribute != null) {
                String orderNumberString = orderNumberAttribute.Value;
                if(orderNumberString != null && orderNumberString.Length > 0) {
                    orderNumber = Int32.Parse(orderNumberString);
                } else {
                    log.Warn("无法获取PLC设备节点的slot属性的值字符串");
                }
            } else {
                log.Warn("无法获取PLC设备节点的slot属性");
            }
            deviceJToken["OrderNumber"] = orderNumber;

            // SelectNodes("GRP") matches only direct GRP children; with none, VariableGroupList is
            // not set at all.
            XmlNodeList groupXmlNodeList = param.SelectNodes("GRP");
            if(groupXmlNodeList != null && groupXmlNodeList.Count > 0) {
                JArray groupJArray = GroupXmlReader.ToView(groupXmlNodeList);
                if(groupXmlNodeList != null && groupXmlNodeList.Count > 0) {
                    deviceJToken["VariableGroupList"] = groupJArray;
                }
            } else {
                log.Warn("无法获取PLC变量分组列表");
            }

            log.Debug("转化完成");

            return deviceJToken;
        }
    }
}
