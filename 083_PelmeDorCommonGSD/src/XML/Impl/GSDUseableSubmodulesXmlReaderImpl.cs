/*
 * Turns a GSD UseableSubmodules element into a JSON object whose SubmoduleItemReferenceList holds
 * the views of its gsd:SubmoduleItemRef children, built by the submodule item reference reader.
 * When no reference is found the result is an empty object, never null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD可用子模块XML文件读取器实现
    /// </summary>
    [Obsolete]
    [AppService(Name = "GSDUseableSubmodulesXmlReader", Type = typeof(IGSDUseableSubmodulesXmlReader))]
    public class GSDUseableSubmodulesXmlReaderImpl : IGSDUseableSubmodulesXmlReader {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Dereferenced without a null check once at least one gsd:SubmoduleItemRef child exists.
        /// </summary>
        [AppResource("GSDSubmoduleItemReferenceXmlReader")]
        public IGSDSubmoduleItemReferenceXmlReader SubmoduleItemReferenceXmlReader;

        /// <summary>
        /// 将可用子模块节点转化为可用子模块视图
        /// </summary>
        /// <param name="modulesNode">可用子模块节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>可用子模块视图</returns>
        public JToken ToView(XmlNode modulesNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将可用子模块节点转化为可用子模块视图...");
            JToken modulesView = new JObject();
            XmlNodeList referenceNodeList = modulesNode.SelectNodes("gsd:SubmoduleItemRef", namespaceManager);
            if(referenceNodeList != null && referenceNodeList.Count > 0) {
                JArray referenceList = this.SubmoduleItemReferenceXmlReader.ToView(referenceNodeList, namespaceManager);
                // The reference reader returns null for an empty result, and this check keeps the
                // key out instead of storing null; GSDModuleItemXmlReaderImpl stores the same
                // array directly under UseableSubmodules rather than using this wrapper.
                if(referenceList != null && referenceList.Count > 0) {
                    modulesView["SubmoduleItemReferenceList"] = referenceList;
                }
            }
            log.Debug("转化完成");
            return modulesView;
        }
    }
}
