/*
 * Converts GSD extended channel diagnosis elements into JSON objects. For each node it copies the
 * ErrorType and MaintenanceAlarmState attributes and the TextId attributes of its Name and Help
 * children. The DataItem children under an ExtChannelAddValue child go to the injected data-item
 * reader, and the result is attached as an array. The list overload runs the nodes through the
 * single-node overload in document order and returns null instead of an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD扩展通道诊断项读取器
    /// </summary>
    [AppService(Name = "GSDExtChannelDiagItemXmlReader", Type = typeof(IGSDExtChannelDiagItemXmlReader))]
    public class GSDExtChannelDiagItemXmlReaderImpl : IGSDExtChannelDiagItemXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Dereferenced without a null check whenever a node has DataItem entries, so it must be
        /// set before ToView runs. The attribute names the same service name the data-item reader
        /// declares in its AppService attribute.
        /// </summary>
        [AppResource("GSDDiagDataItemXmlReader")]
        public IGSDDiagDataItemXmlReader DataItemXmlReader;

        /// <summary>
        /// 将扩展通道诊断项节点列表转化为扩展通道诊断项视图列表
        /// </summary>
        /// <param name="itemNodeList">扩展通道诊断项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>扩展通道诊断项视图列表</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将扩展通道诊断项节点列表转化为扩展通道诊断项视图列表...");
            JArray itemList = null;
            if (itemNodeList != null && itemNodeList.Count > 0) {
                itemList = new JArray();
                foreach (XmlNode itemNode in itemNodeList) {
                    JToken item = ToView(itemNode, namespaceManager);
                    if (item != null) {
                        itemList.Add(item);
                    }
                }
            }
            log.Debug("转化完成");
            if (itemList != null && itemList.Count > 0) {
                return itemList;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 将扩展通道诊断项节点转化为扩展通道诊断项视图
        /// </summary>
        /// <param name="itemNode">扩展通道诊断项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>扩展通道诊断项视图</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将扩展通道诊断项节点转化为扩展通道诊断项视图...");
            JToken item = new JObject();
            // ErrorType
            string errorType = null;
            XmlAttribute typeAttr = itemNode.Attributes["ErrorType"];
            if (typeAttr != null) {
                errorType = typeAttr.Value;
            }
            item["ErrorType"] = errorType;
            // MaintenanceAlarmState
            string alarmState = "D";
            // MaintenanceAlarmState falls back to "D" only when the attribute is absent; an
            // attribute present with an empty value is copied as the empty string.
            XmlAttribute stateAttr = itemNode.Attributes["MaintenanceAlarmState"];
            if (stateAttr != null) {
                alarmState = stateAttr.Value;
            }
            item["MaintenanceAlarmState"] = alarmState;
            // NameTextId
            string nameTextId = null;
            // The gsd prefix must be mapped in the namespace manager; a missing Name child, or a
            // Name without TextId, leaves NameTextId null.
            XmlNode nameNode = itemNode.SelectSingleNode("gsd:Name", namespaceManager);
            if (nameNode != null) {
                XmlAttribute textIdAttr = nameNode.Attributes["TextId"];
                if (textIdAttr != null) {
                    nameTextId = textIdAttr.Value;
                }
            }
            item["NameTextId"] = nameTextId;
            // HelpTextId
            string helpTextId = null;
            XmlNode helpNode = itemNode.SelectSingleNode("gsd:Help", namespaceManager);
            if (helpNode != null) {
                XmlAttribute textIdAttr = helpNode.Attributes["TextId"];
                if (textIdAttr != null) {
                    helpTextId = textIdAttr.Value;
                }
            }
            item["HelpTextId"] = helpTextId;

            // 诊断数据项列表
            XmlNode valueNode = itemNode.SelectSingleNode("gsd:ExtChannelAddValue", namespaceManager);
            // Only the first ExtChannelAddValue child is read; DataItem elements under any later
            // one are ignored.
            if (valueNode != null) {
                XmlNodeList dataItemNodeList = valueNode.SelectNodes("gsd:DataItem", namespaceManager);
                if (dataItemNodeList != null && dataItemNodeList.Count > 0) {
                    JArray dataItemList = DataItemXmlReader.ToView(dataItemNodeList, namespaceManager);
                    // The data-item reader returns null for an empty list, so ExtChannelAddValue
                    // is omitted entirely rather than written as an empty array or null.
                    if (dataItemList != null && dataItemList.Count > 0) {
                        item["ExtChannelAddValue"] = dataItemList;
                    }
                }
            }

            log.Debug("转化完成");
            return item;
        }
    }
}
