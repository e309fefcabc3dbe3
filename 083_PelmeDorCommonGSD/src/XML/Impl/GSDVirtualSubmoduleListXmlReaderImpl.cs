/*
 * Builds the view of a virtual submodule list. All gsd:VirtualSubmoduleItem children are passed
 * together to the submodule item reader, and a non-empty returned array is stored under
 * VirtualSubmoduleItemList. Other children are ignored. A list with no items, or one the reader
 * turns into null or an empty array, gives an empty object {}.
 */
using System;
using System.Xml;

using NLog;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD虚拟子模块列表XML读取器实现
    /// </summary>
    [AppService(Name = "GSDVirtualSubmoduleListXmlReader", Type = typeof(IGSDVirtualSubmoduleListXmlReader))]
    [Obsolete]
    public class GSDVirtualSubmoduleListXmlReaderImpl: IGSDVirtualSubmoduleListXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only when at least one gsd:VirtualSubmoduleItem child exists. ToView leaves the
        /// whole per-item conversion to this reader and adds nothing of its own.
        /// </summary>
        [AppResource("GSDVirtualSubmoduleItemXmlReader")]
        public IGSDVirtualSubmoduleItemXmlReader SubmoduleItemXmlReader;

        /// <summary>
        /// 将虚拟子模块列表节点转换为虚拟子模块列表视图
        /// </summary>
        /// <param name="listNode">虚拟子模块列表节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>虚拟子模块列表视图</returns>
        public JToken ToView(XmlNode listNode,XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将虚拟子模块列表节点转化为虚拟子模块列表视图...");
            //实例化一个虚拟子模块列表视图
            JToken listView = new JObject();

            //读取虚拟子模块项节点列表
            XmlNodeList itemNodeList = listNode.SelectNodes("gsd:VirtualSubmoduleItem", namespaceManager);
            //如果虚拟子模块项节点列表不为空且大于0
            if(itemNodeList != null && itemNodeList.Count > 0)
            {
                //将虚拟子模块项节点列表转化为虚拟子模块项视图列表
                JArray itemViewArray = this.SubmoduleItemXmlReader.ToView(itemNodeList, namespaceManager);
                //如果虚拟子模块项视图列表不为空
                if(itemViewArray != null && itemViewArray.Count > 0)
                {
                    //将虚拟子模块项视图列表写入到虚拟子模块列表视图
                    listView["VirtualSubmoduleItemList"] = itemViewArray;
                }
            }

            //写入日志
            log.Debug("转换完成");
            //返回虚拟子模块列表视图
            return listView;
        }
    }
}
