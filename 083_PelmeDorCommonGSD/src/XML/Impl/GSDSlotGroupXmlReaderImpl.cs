/*
 * Converts GSD slot group elements into JSON objects holding the TextId of the Name child, the
 * TextId of the InfoText child and the SlotList attribute. The list overload passes each node
 * through the single-node overload in document order and returns null rather than an empty array
 * when nothing is given. All three keys are always written, with JSON null for anything missing.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD槽分组XML读取器
    /// </summary>
    [AppService(Name = "GSDSlotGroupXmlReader", Type = typeof(IGSDSlotGroupXmlReader))]
    public class GSDSlotGroupXmlReaderImpl : IGSDSlotGroupXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将槽分组节点列表转化为槽分组视图列表
        /// </summary>
        /// <param name="groupNodeList">槽分组节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>槽分组视图列表</returns>
        public JArray ToView(XmlNodeList groupNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将槽分组节点列表转化为槽分组视图列表...");
            // Null input and an empty list both end in a null return, which lets callers skip the
            // key.
            JArray groupList = null;
            if (groupNodeList != null && groupNodeList.Count > 0) {
                groupList = new JArray();
                foreach (XmlNode groupNode in groupNodeList) {
                    JToken group = ToView(groupNode, namespaceManager);
                    if (group != null) {
                        groupList.Add(group);
                    }
                }
            }
            log.Debug("转化完成");
            if (groupList != null && groupList.Count > 0) {
                return groupList;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 将槽分组节点转化为槽分组视图
        /// </summary>
        /// <param name="groupNode">槽分组节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>槽分组视图</returns>
        public JToken ToView(XmlNode groupNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将槽分组节点转化为槽分组视图...");
            JToken group = new JObject();
            // NameTextId
            string nameTextId = null;
            // The text ids come from child elements, not from attributes of the group, so the gsd
            // prefix must be mapped in the namespace manager; a missing Name child or TextId
            // leaves the value null.
            XmlNode nameNode = groupNode.SelectSingleNode("gsd:Name", namespaceManager);
            if (nameNode != null) {
                XmlAttribute textIdAttr = nameNode.Attributes["TextId"];
                if (textIdAttr != null) {
                    nameTextId = textIdAttr.Value;
                }
            }
            group["NameTextId"] = nameTextId;
            // InfoTextId
            string infoTextId = null;
            XmlNode infoNode = groupNode.SelectSingleNode("gsd:InfoText", namespaceManager);
            if (infoNode != null) {
                XmlAttribute textIdAttr = infoNode.Attributes["TextId"];
                if (textIdAttr != null) {
                    infoTextId = textIdAttr.Value;
                }
            }
            group["InfoTextId"] = infoTextId;
            // SlotList
            string slotList = null;
            // SlotList is copied verbatim as a string; any list or range syntax in it is not split
            // or checked here.
            XmlAttribute slotAttr = groupNode.Attributes["SlotList"];
            if (slotAttr != null) {
                slotList = slotAttr.Value;
            }
            group["SlotList"] = slotList;
            log.Debug("转化完成");
            return group;
        }
    }
}
