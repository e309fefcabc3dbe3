/*
 * Converts GSD SubmoduleItemRef elements into JSON objects holding four string attributes: the
 * target submodule and the allowed, used and fixed subslot values. The list overload runs the
 * single-node overload over every node and returns null when the input is null or empty. No XPath
 * is used, so the namespace manager is passed along but never read.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD子模块项参考XML文件读取器实现
    /// </summary>
    [AppService(Name = "GSDSubmoduleItemReferenceXmlReader", Type = typeof(IGSDSubmoduleItemReferenceXmlReader))]
    public class GSDSubmoduleItemReferenceXmlReaderImpl : IGSDSubmoduleItemReferenceXmlReader {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将子模块项参考节点列表转化成子模块项参考视图列表
        /// </summary>
        /// <param name="referenceNodeList">子模块项参考节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>子模块项参考视图</returns>
        public JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将子模块项参考节点列表转化成子模块项参考视图列表...");
            JArray referenceList = null;
            // Each reference produces exactly one entry, because the single-node overload always
            // returns a new object.
            if(referenceNodeList != null && referenceNodeList.Count > 0) {
                referenceList = new JArray();
                foreach (XmlNode referenceNode in referenceNodeList) {
                    JToken reference = this.ToView(referenceNode, namespaceManager);
                    if (reference != null) {
                        referenceList.Add(reference);
                    }
                }
            }
            log.Debug("转化完成");
            // An empty result is reported as null, so callers test for null rather than for Count
            // == 0.
            if(referenceList != null && referenceList.Count > 0) {
                return referenceList;
            }
            return null;
        }

        /// <summary>
        /// 将子模块项参考节点转化为子模块项参考视图
        /// </summary>
        /// <param name="referenceNode">子模块项参考节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>子模块项参考视图</returns>
        public JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将子模块项参考节点转化为子模块项参考视图...");
            JToken referenceView = new JObject();
            //模块项引用属性
            string submoduleItemTarget = null;
            // XML attribute names are matched exactly, while the output keys change casing to
            // SubModuleItemTarget, AllowedInSubSlots, UsedInSubSlots and FixedInSubSlots;
            // consumers must use those spellings.
            XmlAttribute submoduleItemTargetAttr = referenceNode.Attributes["SubmoduleItemTarget"];
            if (submoduleItemTargetAttr != null) {
                submoduleItemTarget = submoduleItemTargetAttr.Value;
            }
            referenceView["SubModuleItemTarget"] = submoduleItemTarget;
            //允许被用于的子槽属性
            string allowedInSubslots = null;
            // Subslot values are copied as raw text, with no splitting or parsing into numbers.
            XmlAttribute allowedInSubslotsAttr = referenceNode.Attributes["AllowedInSubslots"];
            if (allowedInSubslotsAttr != null) {
                allowedInSubslots = allowedInSubslotsAttr.Value;
            }
            referenceView["AllowedInSubSlots"] = allowedInSubslots;
            //被使用于的子槽属性
            string usedInSubslots = null;
            XmlAttribute usedInSubslotsAttr = referenceNode.Attributes["UsedInSubslots"];
            if (usedInSubslotsAttr != null) {
                usedInSubslots = usedInSubslotsAttr.Value;
            }
            referenceView["UsedInSubSlots"] = usedInSubslots;
            //总是被用于的子槽属性
            string fixedInSubslots = null;
            // All four keys are written on every call; an absent attribute gives a null value
            // rather than a missing key.
            XmlAttribute fixedInSubslotsAttr = referenceNode.Attributes["FixedInSubslots"];
            if (fixedInSubslotsAttr != null) {
                fixedInSubslots = fixedInSubslotsAttr.Value;
            }
            referenceView["FixedInSubSlots"] = fixedInSubslots;
            log.Debug("转化完成");
            return referenceView;
        }
    }
}
