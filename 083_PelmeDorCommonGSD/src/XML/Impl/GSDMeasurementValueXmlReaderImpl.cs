/*
 * Converts GSD measurement value elements into JSON objects with three string fields: the ID and
 * the two accuracy attributes. The list overload visits the nodes in order and calls the
 * single-node overload for each one. The measurement item reader calls this list overload for the
 * MeasurementValue children of an item.
 */
using System;

using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    #region GSD 测量值节点转视图接口实现类

    /// <summary>
    /// GSD 测量值节点转视图接口实现类
    /// </summary>
    [AppService(Name="GSDMeasurementValueXmlReader",Type=typeof(IGSDMeasurementValueXmlReader))]
    public class GSDMeasurementValueXmlReaderImpl : IGSDMeasurementValueXmlReader
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将 GSD 测量值节点列表转化为 GSD 测量值视图列表
        /// </summary>
        /// <param name="valueNodeList">GSD 测量值节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JArray ToView(XmlNodeList valueNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将测量值节点列表转化为测量值视图列表...");

            // A null or empty list yields null instead of an empty array, and callers check for
            // null before storing it.
            JArray measValueArray = null;
            if ((valueNodeList != null) && (valueNodeList.Count > 0))
            {
                measValueArray = new JArray();
                foreach (XmlNode valueNode in valueNodeList)
                {
                    // Each call to the single-node overload builds a new object, so each input
                    // node gives one array entry.
                    JToken measValue = this.ToView(valueNode, namespaceManager);
                    if (measValue != null)
                        measValueArray.Add(measValue);
                }
            }

            log.Debug("转化完成");

            if ((measValueArray != null) && (measValueArray.Count > 0))
                return measValueArray;
            else
                return null;
        }

        /// <summary>
        /// 将 GSD 测量值节点转化为 GSD 测量值视图
        /// </summary>
        /// <param name="valueNode">GSD 测量值节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JToken ToView(XmlNode valueNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将测量值节点转化为测量值视图...");

            // valueNode must be an element node, since its Attributes collection is read without a
            // null check.
            JToken measValueView = new JObject();

            string gsdId = null;
            XmlAttribute idAttribute = valueNode.Attributes["ID"];
            if (idAttribute != null)
                gsdId = idAttribute.Value;
            // ID is stored under GSDId. A missing attribute leaves a null value, but all three
            // keys are always written.
            measValueView["GSDId"] = gsdId;

            string accuracyDomain = null;
            XmlAttribute domainAttribute = valueNode.Attributes["AccuracyDomain"];
            if (domainAttribute != null)
                accuracyDomain = domainAttribute.Value;
            // AccuracyDomain and AccuracyClass stay as raw text and are not checked against any
            // set of allowed values.
            measValueView["AccuracyDomain"] = accuracyDomain;

            string accuracyClass = null;
            XmlAttribute classAttribute = valueNode.Attributes["AccuracyClass"];
            if (classAttribute != null)
                accuracyClass = classAttribute.Value;
            measValueView["AccuracyClass"] = accuracyClass;

            log.Debug("转化完成");

            return measValueView;
        }
    }

    #endregion
}
