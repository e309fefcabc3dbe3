/*
 * Turns a GSD MAU type list element into a JSON object. The object holds the ExtensionSupported
 * flag and, when the element has MAUTypeItem children, an array of their views. The item
 * conversion is handed to the injected item reader; the name in its AppResource attribute matches
 * the Name in the AppService attribute of GSDMAUTypeItemXmlReaderImpl.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    #region GSD MAU 类型列表节点转视图接口实现类

    /// <summary>
    /// GSD MAU 类型列表节点转视图接口实现类
    /// </summary>
    [AppService(Name="GSDMAUTypeListXmlReader",Type=typeof(IGSDMAUTypeListXmlReader))]
    public class GSDMAUTypeListXmlReaderImpl : IGSDMAUTypeListXmlReader
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// GSD MAU 类型项节点转视图接口
        /// </summary>
        [AppResource("GSDMAUTypeItemXmlReader")]
        public IGSDMAUTypeItemXmlReader ItemXmlReader;
        
        /// <summary>
        /// 将 GSD MAU 类型列表节点转化为 GSD MAU 类型列表视图
        /// </summary>
        /// <param name="listNode">GSD MAU 类型列表节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将MAU类型列表节点转化为MAU类型列表视图...");

            // listNode must be an element node, since its attributes are read without a null
            // check.
            JToken typeListView = new JObject();

            bool extensionSupported = false;
            XmlAttribute supportsAttribute = listNode.Attributes["ExtensionSupported"];
            if (supportsAttribute != null)
            {
                string supportsStr = supportsAttribute.Value;
                // Only the exact text "true" sets the flag, and the key is always written.
                extensionSupported = (supportsStr == "true");
            }
            typeListView["ExtensionSupported"] = extensionSupported;

            // Only direct MAUTypeItem children are selected. The "gsd" prefix must be registered
            // in namespaceManager, or the XPath evaluation throws.
            XmlNodeList typeItemNodeList = listNode.SelectNodes("gsd:MAUTypeItem", namespaceManager);
            if ((typeItemNodeList != null) && (typeItemNodeList.Count > 0))
            {
                // ItemXmlReader must be set before this line runs. It is used only when at least
                // one item exists, so a list without items converts without it.
                JArray typeItemArray = this.ItemXmlReader.ToView(typeItemNodeList, namespaceManager);
                if ((typeItemArray != null) && (typeItemArray.Count > 0))
                    typeListView["MAUTypeItemList"] = typeItemArray;
            }

            log.Debug("转化完成");

            return typeListView;
        }
    }

    #endregion
}
