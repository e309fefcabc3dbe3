/*
 * Wraps a GSD slot list element in a JSON object. Its SlotItemList key holds the views the
 * injected slot item reader builds from the direct SlotItem children. Without such children the
 * object comes back empty, never null.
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
    /// GSD槽列表列表XML读取器
    /// </summary>
    [Obsolete]
    [AppService(Name = "GSDSlotListXmlReader", Type = typeof(IGSDSlotListXmlReader))]
    public class GSDSlotListXmlReaderImpl : IGSDSlotListXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used without a null check once SlotItem children are found, so it must be set before
        /// such a list is converted.
        /// </summary>
        [AppResource("GSDSlotItemXmlReader")]
        public IGSDSlotItemXmlReader SlotItemXmlReader;

        /// <summary>
        /// 将槽列表节点转化为槽列表视图
        /// </summary>
        /// <param name="listNode">槽列表节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>槽列表视图</returns>
        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将槽列表节点转化为槽列表视图...");
            JToken slots = new JObject();

            // 槽项列表
            XmlNodeList itemNodeList = listNode.SelectNodes("gsd:SlotItem", namespaceManager);
            if (itemNodeList != null && itemNodeList.Count > 0) {
                JArray itemList = SlotItemXmlReader.ToView(itemNodeList, namespaceManager);
                // The item reader returns null for an empty list, so the key is omitted rather
                // than written empty.
                if (itemList != null && itemList.Count > 0) {
                    slots["SlotItemList"] = itemList;
                }
            }
            log.Debug("转化完成");
            return slots;
        }
    }
}
