/*
 * Wraps the gsd:CategoryItem children of a category list node in a JSON object whose
 * CategoryItemList key holds the array built by the injected category-item reader.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using System.Data.SQLite;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
	// 该类已经废弃
	[Obsolete]
    [AppService(Name = "GSDCategoryListXmlReader", Type = typeof(IGSDCategoryListXmlReader))]
    public class GSDCategoryListXmlReaderImpl : IGSDCategoryListXmlReader
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected under GSDCategoryItemXmlReader, the AppService name of
        /// GSDCategoryItemXmlReaderImpl, and called through its node-list overload.
        /// </summary>
        [AppResource("GSDCategoryItemXmlReader")]
        public IGSDCategoryItemXmlReader ItemXmlReader;

        public Newtonsoft.Json.Linq.JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将分类列表节点转化为分类列表视图...");

            Newtonsoft.Json.Linq.JToken rCategoryList = new Newtonsoft.Json.Linq.JObject();

            XmlNodeList itemNodeList = listNode.SelectNodes("gsd:CategoryItem", namespaceManager);
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                Newtonsoft.Json.Linq.JArray rCategoryItemList = ItemXmlReader.ToView(itemNodeList, namespaceManager);
                if (rCategoryItemList != null)
                {
                    rCategoryList["CategoryItemList"] = rCategoryItemList;
                }
            }

            log.Debug("转化完成");
            // A node with no CategoryItem children returns an empty object, not null.
            return rCategoryList;
        }
    }
}
