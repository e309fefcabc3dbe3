/*
 * Turns GSD module item reference elements into JSON objects carrying ModuleItemTarget and the
 * three slot attributes AllowedInSlots, UsedInSlots and FixedInSlots. The list overload passes
 * each node through the single-node overload in document order and returns null instead of an
 * empty array, so a caller can drop the property. All values are copied verbatim as strings; the
 * slot attributes are not split or parsed here, so any range syntax in them is left to consumers.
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
    /// GSD模块项参考XML读取器
    /// </summary>
    [AppService(Name ="GSDModuleItemReferenceXmlReader", Type = typeof(IGSDModuleItemReferenceXmlReader))]
    public class GSDModuleItemReferenceXmlReaderImpl : IGSDModuleItemReferenceXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 将模块项参考节点列表转化为模块项参考视图列表
        /// </summary>
        /// <param name="referenceNodeList">模块项参考节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>模块项参考视图列表</returns>
        public JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将模块项参考节点列表转化为模块项参考视图列表...");
            // Null for a null or empty input, and the check at the end turns that into a null
            // result.
            JArray referenceList = null;
            if (referenceNodeList != null && referenceNodeList.Count > 0) {
                referenceList = new JArray();
                foreach (XmlNode referenceNode in referenceNodeList) {
                    JToken reference = ToView(referenceNode, namespaceManager);
                    if (reference != null) {
                        referenceList.Add(reference);
                    }
                }
            }
            log.Debug("转化完成");
            // Callers in this document test for null and Count > 0 before attaching the result, so
            // an empty list never appears in a view.
            if (referenceList != null && referenceList.Count > 0) {
                return referenceList;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 将模块项参考节点转化为模块项参考视图
        /// </summary>
        /// <param name="referenceNode">模块项参考节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>模块项参考视图</returns>
        public JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将模块项参考节点转化为模块项参考视图...");
            JToken reference = new JObject();
            // ModuleItemTarget
            string target = null;
            // Requires an element node, since Attributes is null otherwise; a missing attribute
            // leaves the target null.
            XmlAttribute targetAttr = referenceNode.Attributes["ModuleItemTarget"];
            if (targetAttr != null) {
                target = targetAttr.Value;
            }
            reference["ModuleItemTarget"] = target;
            // AllowedInSlots
            string allowedInSlots = null;
            XmlAttribute allowedAttr = referenceNode.Attributes["AllowedInSlots"];
            if (allowedAttr != null) {
                allowedInSlots = allowedAttr.Value;
            }
            // Each slot key is always written, with JSON null when its attribute is absent, so
            // consumers should test the value for null rather than test for the key.
            reference["AllowedInSlots"] = allowedInSlots;
            // UsedInSlots
            string usedInSlots = null;
            XmlAttribute usedAttr = referenceNode.Attributes["UsedInSlots"];
            if (usedAttr != null) {
                usedInSlots = usedAttr.Value;
            }
            reference["UsedInSlots"] = usedInSlots;
            // FixedInSlots
            string fixedInSlots = null;
            XmlAttribute fixedAttr = referenceNode.Attributes["FixedInSlots"];
            if (fixedAttr != null) {
                fixedInSlots = fixedAttr.Value;
            }
            reference["FixedInSlots"] = fixedInSlots;
            log.Debug("转化完成");
            return reference;
        }
    }
}
