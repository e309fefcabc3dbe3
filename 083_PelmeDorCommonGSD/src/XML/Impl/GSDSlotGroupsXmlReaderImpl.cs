/*
 * Wraps a GSD slot group list element in a JSON object. Its SlotGroupList key holds the views the
 * injected slot group reader builds from the direct SlotGroup children. With no such children the
 * returned object is empty rather than null.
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
    /// GSD槽分组列表XML读取器
    /// </summary>
    [Obsolete]
    [AppService(Name = "GSDSlotGroupsXmlReader", Type = typeof(IGSDSlotGroupsXmlReader))]
    public class GSDSlotGroupsXmlReaderImpl : IGSDSlotGroupsXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Dereferenced only when SlotGroup children exist, so it must be set before such a list is
        /// converted.
        /// </summary>
        [AppResource("GSDSlotGroupXmlReader")]
        public IGSDSlotGroupXmlReader GroupXmlReader;

        /// <summary>
        /// 将槽分组列表节点转化为槽分组列表视图
        /// </summary>
        /// <param name="listNode">槽分组列表节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>槽分组列表视图</returns>
        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将槽分组列表节点转化为槽分组列表视图...");
            JToken slotGroups = new JObject();

            // 槽分组列表
            XmlNodeList groupNodeList = listNode.SelectNodes("gsd:SlotGroup", namespaceManager);
            if (groupNodeList != null && groupNodeList.Count > 0) {
                JArray groupList = GroupXmlReader.ToView(groupNodeList, namespaceManager);
                // The group reader returns null for empty input, so SlotGroupList is left out
                // instead of written empty.
                if (groupList != null && groupList.Count > 0) {
                    slotGroups["SlotGroupList"] = groupList;
                }
            }
            log.Debug("转化完成");
            return slotGroups;
        }
    }
}
