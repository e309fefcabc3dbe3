/*
 * Converts GSD ErrorCode2Item elements into JSON objects with ErrorCode2, NameTextId and
 * HelpTextId string fields. The list overload loops over the nodes, calls the single-node overload
 * for each and returns the collected JArray, or null when nothing was collected. The two text ids
 * come from the TextId attribute of the gsd:Name and gsd:Help child elements, found through the
 * caller's namespace manager.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD错误代码2项XML文件读取器实现
    /// </summary>
    [AppService(Name = "GSDErrorCode2ItemXmlReader", Type = typeof(IGSDErrorCode2ItemXmlReader))]
    public class GSDErrorCode2ItemXmlReaderImpl : IGSDErrorCode2ItemXmlReader {
        
        /// <summary>
        ///  日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将错误代码2项节点列表转化为错误代码2项视图列表
        /// </summary>
        /// <param name="itemNodeList">错误代码2项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>错误代码2项视图列表</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将错误代码2项节点列表转化为错误代码2项视图列表...");
            JArray itemList = null;
            // Null or empty input leaves itemList null, so the method returns null, not an empty
            // array.
            if(itemNodeList != null && itemNodeList.Count > 0) {
                itemList = new JArray();
                foreach (XmlNode itemNode in itemNodeList) {
                    JToken item = this.ToView(itemNode, namespaceManager);
                    if (item != null) {
                        itemList.Add(item);
                    }
                }
            }
            log.Debug("转化完成");
            if(itemList != null && itemList.Count > 0) {
                return itemList;
            }
            return null;
        }

        /// <summary>
        /// 将错误代码2项节点转化为错误代码2项视图
        /// </summary>
        /// <param name="itemNode">错误代码2项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>错误代码2项视图</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将错误代码2项节点转化为错误代码2项视图...");
            JToken itemView = new JObject();
            //错误代码2属性
            string errorCode2 = null;
            // Attribute lookup uses the exact, case-sensitive name; a missing attribute still
            // writes the key, with a null value.
            XmlAttribute errorCode2Attr = itemNode.Attributes["ErrorCode2"];
            if (errorCode2Attr != null) {
                errorCode2 = errorCode2Attr.Value;
            }
            itemView["ErrorCode2"] = errorCode2;
            //文本编号标识文本属性
            string textId = null;
            // The gsd prefix must be defined in namespaceManager, otherwise the XPath query
            // throws; only the first direct gsd:Name child is read.
            XmlNode nameNode = itemNode.SelectSingleNode("gsd:Name", namespaceManager);
            if (nameNode != null) {
                XmlAttribute textIdAttr = nameNode.Attributes["TextId"];
                if (textIdAttr != null) {
                    textId = textIdAttr.Value;
                }
            }
            itemView["NameTextId"] = textId;
            //帮助文本编号标记文本属性
            string helpTextId = null;
            // Same pattern as the name lookup: an item with no gsd:Help child, or whose Help has
            // no TextId, gets HelpTextId null.
            XmlNode helpNode = itemNode.SelectSingleNode("gsd:Help", namespaceManager);
            if (helpNode != null) {
                XmlAttribute textIdAttr = helpNode.Attributes["TextId"];
                if (textIdAttr != null) {
                    helpTextId = textIdAttr.Value;
                }
            }
            itemView["HelpTextId"] = helpTextId;
            log.Debug("转化完成");
            return itemView;
        }
    }
}
