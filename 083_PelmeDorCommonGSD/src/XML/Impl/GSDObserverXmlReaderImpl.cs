/*
 * Converts GSD observer elements into JSON objects that carry only the Type attribute, under the
 * key GSDType. The list overload walks the nodes in order, converts each one through the
 * single-node overload, and returns null when nothing is produced.
 */
using System;

using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    #region GSD 监听器节点转视图接口实现类

    /// <summary>
    /// GSD 监听器节点转视图接口实现类
    /// </summary>
    [AppService(Name="GSDObserverXmlReader",Type=typeof(IGSDObserverXmlReader))]
    public class GSDObserverXmlReaderImpl : IGSDObserverXmlReader
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将 GSD 监听器节点列表转化为 GSD 监听器视图列表
        /// </summary>
        /// <param name="observerNodeList">GSD 监听器节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JArray ToView(XmlNodeList observerNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将监听器节点列表转化为监听器视图列表...");

            // The array is created only for a non-empty list, so null or empty input returns null.
            JArray measValueArray = null;
            if ((observerNodeList != null) && (observerNodeList.Count > 0))
            {
                measValueArray = new JArray();
                foreach (XmlNode observerNode in observerNodeList)
                {
                    // Each node maps to exactly one entry, since the single-node overload always
                    // returns a new object.
                    JToken gsdObserver = this.ToView(observerNode, namespaceManager);
                    if (gsdObserver != null)
                        measValueArray.Add(gsdObserver);
                }
            }

            log.Debug("转化完成");

            if ((measValueArray != null) && (measValueArray.Count > 0))
                return measValueArray;
            else
                return null;
        }

        /// <summary>
        /// 将 GSD 监听器节点转化为 GSD 监听器视图
        /// </summary>
        /// <param name="observerNode">GSD 监听器节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JToken ToView(XmlNode observerNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将监听器节点转化为监听器视图...");

            // observerNode must be an element node, because Attributes is indexed without a null
            // check.
            JToken observerView = new JObject();

            string gsdType = null;
            XmlAttribute typeAttribute = observerNode.Attributes["Type"];
            if (typeAttribute != null)
                gsdType = typeAttribute.Value;
            // GSDType is null when the attribute is absent, but the key is still written. Any
            // other attributes of the element are ignored.
            observerView["GSDType"] = gsdType;

            log.Debug("转化完成");

            return observerView;
        }
    }

    #endregion
}
