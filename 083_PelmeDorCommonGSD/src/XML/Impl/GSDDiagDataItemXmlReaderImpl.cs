/*
 * Turns GSD data-item XML elements into JSON objects holding their Id and DataType attributes. The
 * list overload walks the nodes in document order and hands each to the single-node overload. It
 * collects the results and returns null instead of an empty array, so callers can test for null
 * and leave the property out. The namespace manager is passed along, but the per-node step reads
 * only attributes.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD诊断数据项XML读取器
    /// </summary>
    [AppService(Name = "GSDDiagDataItemXmlReader", Type = typeof(IGSDDiagDataItemXmlReader))]
    public class GSDDiagDataItemXmlReaderImpl : IGSDDiagDataItemXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将诊断数据项节点列表转化为诊断数据项视图列表
        /// </summary>
        /// <param name="itemNodeList">诊断数据项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>诊断数据项视图列表</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将诊断数据项节点列表转化为诊断数据项视图列表...");
            // Stays null when the input is null or empty, and that leads to the null return below.
            JArray itemList = null;
            if (itemNodeList != null && itemNodeList.Count > 0) {
                itemList = new JArray();
                foreach (XmlNode itemNode in itemNodeList) {
                    JToken item = ToView(itemNode, namespaceManager);
                    // The single-node overload always returns a new object, so every node yields
                    // one entry.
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
        /// 将诊断数据项节点转化为诊断数据项视图
        /// </summary>
        /// <param name="itemNode">诊断数据项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>诊断数据项视图</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将诊断数据项节点转化为诊断数据项视图...");
            JToken item = new JObject();
            // GSDId
            string gsdId = null;
            // Attributes is null for nodes that are not elements, so each node passed here must be
            // an element; a missing attribute just leaves the value null.
            XmlAttribute idAttr = itemNode.Attributes["Id"];
            if (idAttr != null) {
                gsdId = idAttr.Value;
            }
            // The key is written even when the attribute is absent, so the view carries GSDId as a
            // JSON null rather than omitting it.
            item["GSDId"] = gsdId;
            // DataType
            string dataType = null;
            XmlAttribute typeAttr = itemNode.Attributes["DataType"];
            if (typeAttr != null) {
                dataType = typeAttr.Value;
            }
            item["DataType"] = dataType;
            log.Debug("转化完成");
            return item;
        }
    }
}
