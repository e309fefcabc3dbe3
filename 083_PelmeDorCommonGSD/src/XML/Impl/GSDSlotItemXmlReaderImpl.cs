/*
 * Converts GSD slot item elements into JSON objects carrying their SlotNumber and TextId
 * attributes, both copied as strings. The list overload sends each node through the single-node
 * overload in document order and returns null instead of an empty array, so callers can omit the
 * key.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD槽项XML读取器
    /// </summary>
    [AppService(Name = "GSDSlotItemXmlReader", Type = typeof(IGSDSlotItemXmlReader))]
    public class GSDSlotItemXmlReaderImpl : IGSDSlotItemXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将槽项节点列表转化为槽项视图列表
        /// </summary>
        /// <param name="itemNodeList">槽项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>槽项视图列表</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将槽项节点列表转化为槽项视图列表...");
            // Stays null for null or empty input; the final check turns that into a null result.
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
        /// 将槽项节点转化为槽项视图
        /// </summary>
        /// <param name="itemNode">槽项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>槽项视图</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将槽项节点转化为槽项视图...");
            JToken item = new JObject();
            // SlotNumber
            string slotNumber = null;
            // The node must be an element, since Attributes is null for other node types; a
            // missing attribute leaves the value null.
            XmlAttribute numberAttr = itemNode.Attributes["SlotNumber"];
            if (numberAttr != null) {
                slotNumber = numberAttr.Value;
            }
            // SlotNumber is kept as text and not parsed, so "01" and "1" remain distinct strings
            // in the view.
            item["SlotNumber"] = slotNumber;
            // TextId
            string textId = null;
            XmlAttribute textIdAttr = itemNode.Attributes["TextId"];
            if (textIdAttr != null) {
                textId = textIdAttr.Value;
            }
            // Both keys are always written, with JSON null when the attribute is absent.
            item["TextId"] = textId;
            log.Debug("转化完成");
            return item;
        }
    }
}
