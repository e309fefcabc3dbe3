/*
 * Wraps the gsd:ModuleItem children of a module list element into a JSON object with a single
 * ModuleItemList array, handing each item to the module item reader. When the list has no
 * ModuleItem children, or none yields a view, the result is an empty object, never null.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD模块列表XML文件读取器实现
    /// </summary>
    [Obsolete]
    [AppService(Name = "GSDModuleListXmlReader", Type = typeof(IGSDModuleListXmlReader))]
    public class GSDModuleListXmlReaderImpl : IGSDModuleListXmlReader {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Dereferenced without a null check whenever the list has at least one gsd:ModuleItem
        /// child.
        /// </summary>
        [AppResource("GSDModuleItemXmlReader")]
        public IGSDModuleItemXmlReader ModuleItemXmlReader;


        /// <summary>
        /// 将模块列表节点转化为模块列表视图
        /// </summary>
        /// <param name="listNode">模块列表节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>模块列表视图</returns>
        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将模块列表节点转化为模块列表视图...");
            JToken listView = new JObject();
            // Only direct gsd:ModuleItem children are selected; the gsd prefix must be registered
            // in namespaceManager.
            XmlNodeList itemNodeList = listNode.SelectNodes("gsd:ModuleItem", namespaceManager);
            if(itemNodeList != null && itemNodeList.Count > 0) {
                JArray itemList = this.ModuleItemXmlReader.ToView(itemNodeList, namespaceManager);
                if(itemList != null && itemList.Count > 0) {
                    listView["ModuleItemList"] = itemList;
                }
            }
            log.Debug("转化完成");
            return listView;
        }
    }
}
