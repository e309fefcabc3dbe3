/*
 * Reads PLC variable elements into flat JSON views, the leaf of the device, group and variable
 * reader chain with no injected reader of its own. Each attribute is read on its own: a missing
 * one logs a warning and keeps a default, null for the name, mode and type strings, false for opc
 * and 0 for the addr_offset, addr_bit and slot integers. The list form collects each converted
 * variable and returns null for an empty list.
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
    [AppService(Name = "PLCVariableXmlReader", Type = typeof(IPLCVariableXmlReader))]
    public class PLCVariableXmlReaderImpl : IPLCVariableXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray ToView(XmlNodeList param) {
            log.Debug("将PLC变量节点列表转化为PLC变量视图列表...");

            JArray variableJArray = new JArray();
            foreach(XmlNode variableNode in param) {
                JToken variableJToken = ToView(variableNode);

                if(variableJToken != null) {
                    variableJArray.Add(variableJToken);
                }
            }
            log.Debug("转化完成");

            if(variableJArray.Count > 0) {
                return variableJArray;
            }

            return null;
        }

        /// <summary>
        /// The result is never null, and the node must be an element because Attributes is null for
        /// other node types.
        /// </summary>
        public JToken ToView(XmlNode param) {
            log.Debug("将PLC变量节点转化为PLC变量视图");

            JToken variableJToken = new JObject();

            String name = null;
            XmlAttribute nameAttribute = param.Attributes["name"];
            if(nameAttribute != null) {
                name = nameAttribute.Value;
            } else {
                log.Warn("无法获取PLC变量节点的name属性");
            }
            variableJToken["Name"] = name;

            String dataType = null;
            // The mode attribute is stored under DataType and type under IOType, the keys the
            // variable writer reads back.
            XmlAttribute dataTypeAttribute = param.Attributes["mode"];
            if(dataTypeAttribute != null) {
                dataType = dataTypeAttribute.Value;
            } else {
                log.Warn("无法获取PLC变量节点的mode属性");
            }
            variableJToken["DataType"] = dataType;

            String ioType = null;
            XmlAttribute ioTypeAttribute = param.Attributes["type"];
            if(ioTypeAttribute != null) {
                ioType = ioTypeAttribute.Value;
            } else {
                log.Warn("无法获取PLC变量节点的type属性");
            }
            variableJToken["IOType"] = ioType;

            bool opc = false;
            XmlAttribute opcAttribute = param.Attributes["opc"];
            if(opcAttribute != null) {
                String opcString = opcAttribute.Value;
                if(opcString != null && opcString.Length > 0) {
                    // Only the exact text "1" gives true; "0", "true" or " 1" all give false.
                    opc = opcString == "1";
                } else {
                    log.Warn("无法获取PLC变量节点的opc属性的值字符串");
                }
            } else {
                log.Warn("无法获取PLC变量节点的opc属性");
            }
            variableJToken["OPC"] = opc;

            int addrOffset = 0;
            XmlAttribute addrOffsetAttribute = param.Attributes["addr_offset"];
            if(addrOffsetAttribute != null) {
                String addrOffsetString = addrOffsetAttribute.Value;
                if(addrOffsetString != null && addrOffsetString.Length > 0) {
                    // Int32.Parse allows surrounding spaces and a sign, so " 12" gives 12 and "-1"
                    // gives -1, but "0x0C" or a value above 2147483647 throws out of ToView.
                    addrOffset = Int32.Parse(addrOffsetString);
                } else {
                    log.Warn("无法获取PLC变量节点的addr_offset属性的值字符串");
                }
            } else {
                log.Warn("无法获取PLC变量节点的addr_offset属性");
            }
            variableJToken["AddrOffset"] = addrOffset;

            int bitOffset = 0;
            XmlAttribute bitOffsetAttribute = param.Attributes["addr_bit"];
            if(bitOffsetAttribute != null) {
                String bitOffsetString = bitOffsetAttribute.Value;
                if(bitOffsetString != null && bitOffsetString.Length > 0) {
                    // addr_bit is stored as BitOffset with the same parsing; an empty attribute
                    // leaves 0, the same value as a real bit 0.
                    bitOffset = Int32.Parse(bitOffsetString);
                } else {
                    log.Warn("无法获取PLC变量节点的addr_bit属性的值字符串");
                }
            } else {
                log.Warn("无法获取PLC变量节点的addr_bit属性");
            }
            variableJToken["BitOffset"] = bitOffset;

            int orderNumber = 0;
            XmlAttribute orderNumberAttribute = param.Attributes["slot"];
            if(orderNumberAttribute != null) {
                String orderNumberString = orderNumberAttribute.Value;
                if(orderNumberString != null && orderNumberString.Length > 0) {
                    // slot becomes OrderNumber, so a missing slot and slot="0" give the same view.
                    orderNumber = Int32.Parse(orderNumberString);
                } else {
                    log.Warn("无法获取PLC变量节点的slot属性的值字符串");
                }
            } else {
                log.Warn("无法获取PLC变量节点的slot属性");
            }
            variableJToken["OrderNumber"] = orderNumber;

            log.Debug("转化完成");
            return variableJToken;
        }
    }
}
