/*
 * Converts GSD category-item XML nodes into JSON objects and collects them into an array. The list
 * overload passes each node, in document order, to the single-node overload. The single-node
 * overload copies the ID and TextId attributes and the TextId of an InfoText child, and writes
 * null for any of these that is missing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SQLite;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDCategoryItemXmlReader", Type = typeof(IGSDCategoryItemXmlReader))]
    public class GSDCategoryItemXmlReaderImpl : IGSDCategoryItemXmlReader
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


        /// <summary>
        /// Returns null, not an empty array, when the list is null or has no nodes, so callers must
        /// test for null. Because the single-node overload always returns a new object, each input
        /// node yields exactly one array element; for example, three nodes give a three-element
        /// array.
        /// </summary>
        public Newtonsoft.Json.Linq.JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将分类项节点列表转化为分类项视图列表...");

            Newtonsoft.Json.Linq.JArray rCategoryItemList = null;

            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                rCategoryItemList = new Newtonsoft.Json.Linq.JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    Newtonsoft.Json.Linq.JToken rCategoryItem = ToView(itemNode, namespaceManager);
                    if (rCategoryItem != null)
                    {
                        rCategoryItemList.Add(rCategoryItem);
                    }
                }
            }

            log.Debug("转化完成");

            if (rCategoryItemList != null && rCategoryItemList.Count > 0)
            {
                return rCategoryItemList;
            }

            return null;
        }

        public Newtonsoft.Json.Linq.JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将分类项节点转化为分类项视图...");

            Newtonsoft.Json.Linq.JToken rCategoryItem = new Newtonsoft.Json.Linq.JObject();

            // 分类项ID
            string gsdId = null;
            // The XML attribute ID is exposed under the JSON key GSDId.
            XmlAttribute idAttribute = itemNode.Attributes["ID"];
            if (idAttribute != null)
            {
                gsdId = idAttribute.Value;
            }
            rCategoryItem["GSDId"] = gsdId;

            // 分类项文本ID
            String textId = null;
            XmlAttribute textIdAttribute = itemNode.Attributes["TextId"];
            if (textIdAttribute != null)
            {
                textId = textIdAttribute.Value;
            }
            rCategoryItem["TextId"] = textId;

            // 分类项说明文本
            String infoTextId = null;
            // Only the first InfoText child is used. An InfoText without a TextId attribute gives
            // null, the same as a missing InfoText.
            XmlNode infoTextNode = itemNode.SelectSingleNode("gsd:InfoText", namespaceManager);
            if (infoTextNode != null)
            {
                XmlAttribute infoTextIdAttribute = infoTextNode.Attributes["TextId"];
                if (infoTextIdAttribute != null)
                {
                    infoTextId = infoTextIdAttribute.Value;
                }
            }
            rCategoryItem["InfoTextId"] = infoTextId;

            log.Debug("转化完成");

            // Every key is always present, so an item with no attributes becomes an object of
            // three nulls.
            return rCategoryItem;
        }
    }
}
