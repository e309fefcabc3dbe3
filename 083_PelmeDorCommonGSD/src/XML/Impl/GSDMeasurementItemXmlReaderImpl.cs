/*
 * Converts GSD measurement item elements into JSON objects that hold the Number attribute and a
 * nested array of measurement values. The list overload calls the single-node overload for each
 * element, in order. Nested MeasurementValue children go to the injected value reader, whose list
 * overload returns null when nothing is produced.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    #region GSD 测量项节点转视图接口实现类

    /// <summary>
    /// GSD 测量项节点转视图接口实现类
    /// </summary>
    [AppService(Name="GSDMeasurementItemXmlReader",Type=typeof(IGSDMeasurementItemXmlReader))]
    public class GSDMeasurementItemXmlReaderImpl : IGSDMeasurementItemXmlReader
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// GSD 测量值节点转视图接口
        /// </summary>
        [AppResource("GSDMeasurementValueXmlReader")]
        public IGSDMeasurementValueXmlReader ValueXmlReader;
        
        /// <summary>
        /// 将 GSD 测量项节点列表转化为 GSD 测量项视图列表
        /// </summary>
        /// <param name="itemNodeList">GSD 测量项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将测量项节点列表转化为测量项视图列表...");

            // Null or empty input, or input that produces no entries, results in null rather than
            // an empty array.
            JArray measItemArray = null;
            if ((itemNodeList != null) && (itemNodeList.Count > 0))
            {
                measItemArray = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    JToken measItem = this.ToView(itemNode, namespaceManager);
                    if (measItem != null)
                        measItemArray.Add(measItem);
                }
            }

            log.Debug("转化完成");

            if ((measItemArray != null) && (measItemArray.Count > 0))
                return measItemArray;
            else
                return null;
        }

        /// <summary>
        /// 将 GSD 测量项节点转化为 GSD 测量项视图
        /// </summary>
        /// <param name="itemNode">GSD 测量项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将测量项节点转化为测量项视图...");

            // itemNode must be an element node, because its Attributes collection is indexed
            // directly.
            JToken measItemView = new JObject();

            string number = null;
            XmlAttribute numberAttribute = itemNode.Attributes["Number"];
            if (numberAttribute != null)
                number = numberAttribute.Value;
            // Number is kept as the raw attribute text, or null when absent, and is not parsed.
            measItemView["Number"] = number;

            // Only direct MeasurementValue children match, and the "gsd" prefix must be defined in
            // namespaceManager.
            XmlNodeList measValueNodeList  = itemNode.SelectNodes("gsd:MeasurementValue", namespaceManager);
            if ((measValueNodeList != null) && (measValueNodeList.Count > 0))
            {
                // ValueXmlReader is used only when values exist, so it must be injected before any
                // item that has values is converted.
                JArray measValueViewList = this.ValueXmlReader.ToView(measValueNodeList, namespaceManager);
                // The key is left out entirely when there are no values, unlike Number, which is
                // always present.
                if ((measValueViewList != null) && (measValueViewList.Count > 0))
                    measItemView["MeasurementValueList"] = measValueViewList;
            }

            log.Debug("转化完成");

            return measItemView;
        }
    }

    #endregion
}
