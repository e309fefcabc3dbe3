/*
 * Wraps a GSD useable modules element in a JSON object. Its ModuleItemReferenceList key holds the
 * views the injected reference reader builds from the direct ModuleItemRef children. With no such
 * children the object is returned empty, not null.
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
    /// GSD可用的模块列表XML读取器
    /// </summary>
    [Obsolete]
    [AppService(Name = "GSDUseableModulesXmlReader", Type = typeof(IGSDUseableModulesXmlReader))]
    public class GSDUseableModulesXmlReaderImpl : IGSDUseableModulesXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Dereferenced without a null check once ModuleItemRef children exist, so it must be set
        /// before such a node is converted.
        /// </summary>
        [AppResource("GSDModuleItemReferenceXmlReader")]
        public IGSDModuleItemReferenceXmlReader ReferenceXmlReader;

        /// <summary>
        /// 将可用的模块节点转化为可用的模块视图
        /// </summary>
        /// <param name="modulesNode">可用的模块节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>可用的模块视图</returns>
        public JToken ToView(XmlNode modulesNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将可用的模块节点转化为可用的模块视图...");
            JToken useableModules = new JObject();
            // 模块项参考列表
            XmlNodeList itemNodeList = modulesNode.SelectNodes("gsd:ModuleItemRef", namespaceManager);
            if (itemNodeList != null && itemNodeList.Count > 0) {
                JArray refernceList = ReferenceXmlReader.ToView(itemNodeList, namespaceManager);
                // The reference reader returns null for an empty list, so the key is omitted
                // rather than written as an empty array.
                if (refernceList != null && refernceList.Count > 0) {
                    useableModules["ModuleItemReferenceList"] = refernceList;
                }
            }
            log.Debug("转化完成");
            return useableModules;
        }
    }
}
