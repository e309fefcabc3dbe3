/*
 * Converts GSD log book entry elements into JSON objects: the Status attribute plus, when present,
 * a nested ErrorCode2Value object and an ErrorCode2List array. The nested parts are delegated to
 * the error code 2 value and item readers held in fields, so those fields must be set before a
 * call meets such children. The list overload applies the single-node overload to each entry and
 * returns null instead of an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    [AppService(Name = "GSDLogBookEntryItemXmlReader", Type = typeof(IGSDLogBookEntryItemXmlReader))]
    public class GSDLogBookEntryItemXmlReaderImpl : IGSDLogBookEntryItemXmlReader {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used without a null check, so a missing value throws NullReferenceException as soon as
        /// an entry has a gsd:ErrorCode2Value child.
        /// </summary>
        [AppResource("GSDErrorCode2ValueXmlReader")]
        public IGSDErrorCode2ValueXmlReader ErrorCode2ValueXmlReader;

        /// <summary>
        /// Receives the node list of gsd:ErrorCode2Item elements; it has the same null precondition
        /// as the field above.
        /// </summary>
        [AppResource("GSDErrorCode2ItemXmlReader")]
        public IGSDErrorCode2ItemXmlReader ErrorCode2ItemXmlReader;

        /// <summary>
        /// 将日志记录条目节点列表转化为日志记录条目视图列表
        /// </summary>
        /// <param name="itemNodeList">日志记录条目节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>日志记录条目视图列表</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将日志记录条目节点列表转化为日志记录条目视图列表...");
            JArray itemList = null;
            // Null or empty input leaves itemList null and the method returns null.
            if(itemNodeList != null && itemNodeList.Count > 0) {
                itemList = new JArray();
                foreach (XmlNode itemNode in itemNodeList) {
                    JToken item = this.ToView(itemNode, namespaceManager);
                    if (item != null) {
                        itemList.Add(item);
                    }
                }
            }
            log.Debug("转化完成");
            if(itemList != null && itemList.Count > 0) {
                return itemList;
            }
            return null;
        }
        /// <summary>
        /// 将日志记录条目节点转化为日志记录条目视图
        /// </summary>
        /// <param name="itemNode">日志记录条目节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>日志记录条目视图</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将日志记录条目节点转化为日志记录条目视图...");
            JToken itemView = new JObject();
            //状态属性
            string status = null;
            // Status is always written, null when absent, whereas the nested keys below are left
            // out entirely when their elements are missing.
            XmlAttribute statusAttr = itemNode.Attributes["Status"];
            if (statusAttr != null) {
                status = statusAttr.Value;
            }
            itemView["Status"] = status;
            //总线2级错误代码值节点
            XmlNode valueNode = itemNode.SelectSingleNode("gsd:ErrorCode2Value", namespaceManager);
            if (valueNode != null) {
                JToken valueView = this.ErrorCode2ValueXmlReader.ToView(valueNode, namespaceManager);
                if (valueView != null) {
                    itemView["ErrorCode2Value"] = valueView;
                }
            }
            //总线2级错误代码项列表节点
            XmlNode itemListNode = itemNode.SelectSingleNode("gsd:ErrorCode2List", namespaceManager);
            if(itemListNode != null) {
                // Items are looked up only as direct children of gsd:ErrorCode2List; a list
                // element with no items adds no key.
                XmlNodeList nodeList = itemListNode.SelectNodes("gsd:ErrorCode2Item", namespaceManager);
                if(nodeList != null && nodeList.Count > 0) {
                    JArray itemList = this.ErrorCode2ItemXmlReader.ToView(nodeList, namespaceManager);
                    // The item reader returns null for an empty result, so this check keeps
                    // ErrorCode2List out of the view rather than storing null.
                    if(itemList != null && itemList.Count > 0) {
                        itemView["ErrorCode2List"] = itemList;
                    }
                }
            }
            log.Debug("转化完成");
            return itemView;
        }
    }
}
