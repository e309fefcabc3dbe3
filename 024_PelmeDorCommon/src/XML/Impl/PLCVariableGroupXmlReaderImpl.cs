/*
 * Reads PLC variable-group elements into JSON views for the device reader: addr_type becomes the
 * StorageArea string, addr_offset is parsed into the integer PLCAddrOffset, and child VAR elements
 * go through the injected variable reader into VariableList. The list form collects each converted
 * group and returns null when none are given.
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
    [AppService(Name = "PLCVariableGroupXmlReader", Type = typeof(IPLCVariableGroupXmlReader))]
    public class PLCVariableGroupXmlReaderImpl : IPLCVariableGroupXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("PLCVariableXmlReader")]
        public IPLCVariableXmlReader VariableXmlReader;

        public JArray ToView(XmlNodeList param) {
            log.Debug("将PLC变量分组节点列表转化为PLC变量分组视图列表...");

            JArray groupJArray = new JArray();
            foreach(XmlNode groupNode in param) {
                JToken groupJToken = ToView(groupNode);

                if(groupJToken != null) {
                    groupJArray.Add(groupJToken);
                }
            }
            log.Debug("转化完成");

            if(groupJArray.Count > 0) {
                return groupJArray;
            }

            return null;
        }

        public JToken ToView(XmlNode param) {
            log.Debug("将PLC变量分组节点转化为PLC变量分组视图...");

            // Only StorageArea, PLCAddrOffset and VariableList are filled; the group writer also
            // reads AddrOffset, ByteCount, Count and OrderNumber, which stay absent here.
            JToken groupJToken = new JObject();

            String storageArea = null;
            // The node must be an element, since Attributes is null otherwise; a missing addr_type
            // stores a JSON null.
            XmlAttribute storageAreaAttribute = param.Attributes["addr_type"];
            if(storageAreaAttribute != null) {
                storageArea = storageAreaAttribute.Value;
            } else {
                log.Warn("无法获取PLC变量分组节点的addr_type属性");
            }
            groupJToken["StorageArea"] = storageArea;

            // A missing or empty addr_offset leaves 0; "16" parses to 16, while non-numeric text
            // makes Int32.Parse throw.
            int plcAddrOffset = 0;
            XmlAttribute plcAddrOffsetAttribute = param.Attributes["addr_offset"];
            if(plcAddrOffsetAttribute != null) {
                String plcAddrOffsetString = plcAddrOffsetAttribute.Value;
                if(plcAddrOffsetString != null && plcAddrOffsetString.Length > 0) {
                    plcAddrOffset = Int32.Parse(plcAddrOffsetString);
                } else {
                    log.Warn("无法获取PLC变量分组的addr_offset属性的字符串");
                }
            } else {
                log.Warn("无法获取PLC变量分组的addr_offset属性");
            }
            groupJToken["PLCAddrOffset"] = plcAddrOffset;

            XmlNodeList variableXmlNodeList = param.SelectNodes("VAR");
            if(variableXmlNodeList != null && variableXmlNodeList.Count > 0) {
                JArray variableJArray = VariableXmlReader.ToView(variableXmlNodeList);
                // VariableList is set only for a non-empty result, so a group without VAR children
                // has no VariableList key.
                if(variableJArray != null && variableJArray.Count > 0) {
                    groupJToken["VariableList"] = variableJArray;
                }
            } else {
                log.Warn("无法获取PLC变量列表");
            }

            log.Debug("转化完成");

            return groupJToken;
        }

    }
}
