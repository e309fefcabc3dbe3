/*
 * Collects the gsd:MenuItem children of a menu-list node into a JSON object under the key
 * MenuItemList, delegating the items to the injected menu-item reader. The class is marked
 * Obsolete, so any use of it raises a compiler warning.
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [Obsolete]
    [AppService(Name = "GSDMenuListXmlReader", Type = typeof(IGSDMenuListXmlReader))]
    public class GSDMenuListXmlReaderImpl : IGSDMenuListXmlReader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GSDMenuItemXmlReader")]
        public IGSDMenuItemXmlReader ItemXmlReader;

        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将菜单列表节点转化为菜单列表视图...");
            JToken view = new JObject();

            //菜单项
            XmlNodeList itemList = listNode.SelectNodes("gsd:MenuItem", namespaceManager);
            // A node with no gsd:MenuItem children yields an empty JSON object with no
            // MenuItemList key.
            if (itemList != null && itemList.Count > 0)
            {
                JArray itemViewList = this.ItemXmlReader.ToView(itemList, namespaceManager);
                if (itemViewList != null && itemViewList.Count > 0)
                {
                    view["MenuItemList"] = itemViewList;
                }
            }

            log.Debug("转化完成");
            return view;
        }
    }
}
