/*
 * Converts GSD MAU type item elements into JSON objects, either one at a time or as an array built
 * by calling the single-node overload once per element, in list order. Each object holds the raw
 * Value text, Extension parsed as an integer and AdjustSupported as a boolean. Bad or missing
 * input never stops the conversion; it falls back to null, 0 or false.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    #region GSD MAU 类型项节点转视图接口实现类

    /// <summary>
    /// GSD MAU 类型项节点转视图接口实现类
    /// </summary>
    [AppService(Name="GSDMAUTypeItemXmlReader",Type=typeof(IGSDMAUTypeItemXmlReader))]
    public class GSDMAUTypeItemXmlReaderImpl : IGSDMAUTypeItemXmlReader
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将 GSD MAU 类型项节点列表转化为 GSD MAU 类型项视图列表
        /// </summary>
        /// <param name="itemNodeList">GSD MAU 类型项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将MAU类型项节点列表转化为MAU类型项视图列表...");

            // A null or empty list, or one that produces no entries, yields null rather than an
            // empty array.
            JArray typeItemArray = null;
            if ((itemNodeList != null) && (itemNodeList.Count > 0))
            {
                typeItemArray = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    // Each node gives one entry, because the single-node overload always returns a
                    // new object.
                    JToken typeItem = this.ToView(itemNode, namespaceManager);
                    if (typeItem != null)
                        typeItemArray.Add(typeItem);
                }
            }

            log.Debug("转化完成");

            if ((typeItemArray != null) && (typeItemArray.Count > 0))
                return typeItemArray;
            else
                return null;
        }

        /// <summary>
        /// 将 GSD MAU 类型项节点转化为 GSD MAU 类型项视图
        /// </summary>
        /// <param name="itemNode">GSD MAU 类型项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将MAU类型项节点转化为MAU类型项视图...");

            // itemNode must be an element node, since its Attributes collection is indexed
            // directly.
            JToken typeItemView = new JObject();

            string gsdValue = null;
            XmlAttribute valueAttribute = itemNode.Attributes["Value"];
            if (valueAttribute != null)
                gsdValue = valueAttribute.Value;
            typeItemView["GSDValue"] = gsdValue;

            // Extension starts at 0 and keeps that value when the attribute is missing, empty or
            // cannot be parsed.
            int extension = 0;
            XmlAttribute extensionAttribute = itemNode.Attributes["Extension"];
            if (extensionAttribute != null)
            {
                string extensionStr = extensionAttribute.Value;
                if (!string.IsNullOrEmpty(extensionStr))
                {
                    try
                    {
                        // int.Parse uses the current culture. "5" gives 5, "abc" throws
                        // FormatException and "99999999999" throws OverflowException; both
                        // exceptions are caught below.
                        extension = int.Parse(extensionStr);
                    }
                    catch (Exception exp)
                    {
                        // The error is logged and extension stays 0, so one bad attribute stops
                        // neither this item nor the surrounding list.
                        log.Error(exp, "无法将字符串转化为数字");
                    }
                }
            }
            typeItemView["Extension"] = extension;

            bool adjustSupported = false;
            XmlAttribute supportsAttribute = itemNode.Attributes["AdjustSupported"];
            if (supportsAttribute != null)
            {
                string supportsStr = supportsAttribute.Value;
                // The comparison is exact and case-sensitive, so only "true" yields true.
                adjustSupported = (supportsStr == "true");
            }
            typeItemView["AdjustSupported"] = adjustSupported;

            log.Debug("转化完成");

            return typeItemView;
        }
    }

    #endregion
}
