/*
 * Converts GSD BitDataItem elements into JSON objects that hold a numeric BitOffset and a TextId.
 * It works either one element at a time or on a list, whose single-item results are gathered into
 * an array. The list form returns null instead of an empty array, which lets the data item reader
 * skip its BitDataItemList key.
 */
using System;
using System.Xml;
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// 比特数据项XML读取实现
    /// </summary>
    [AppService(
		Name = "GSDBitDataItemXmlReader",
		Type = typeof(IGSDBitDataItemXmlReader)
	)]
    public class GSDBitDataItemXmlReaderImpl
        : IGSDBitDataItemXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Returns null for a null or empty list. Otherwise each node is converted by the
        /// single-node overload below, and the array keeps XML order.
        /// </summary>
        public JArray ToView(XmlNodeList nodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将比特数据项节点列表转化为比特数据项视图列表...");
            JArray bitListView = null;
            if (nodeList != null && nodeList.Count > 0)
            {
                bitListView = new JArray();
                foreach (XmlNode node in nodeList)
                {
                    JToken bitView = ToView(node, namespaceManager);
                    if (bitView != null)
                    {
                        bitListView.Add(bitView);
                    }
                }
            }
           
            log.Debug("转化完成");
            if (bitListView != null && bitListView.Count > 0)
            {
                return bitListView;
            }
            return null;
        }

        public JToken ToView(XmlNode node, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将比特数据项节点转化为比特数据项视图...");
            JToken view = new JObject();
            int bitOffset = 0;
            XmlAttribute bitOffsetAttribute = node.Attributes["BitOffset"];
            if (bitOffsetAttribute != null)
            {
                string bitOffsetString = bitOffsetAttribute.Value;
                if (!string.IsNullOrEmpty(bitOffsetString))
                {
                    // A non-numeric value such as "x", or one beyond int range, is logged and
                    // leaves BitOffset at 0, and the item is still produced. A missing or empty
                    // attribute also gives 0, without logging. Negative numbers such as "-1" are
                    // kept, since no range check is made.
                    try
                    {
                        bitOffset = int.Parse(bitOffsetString);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            view["BitOffset"] = bitOffset;
            string textId = null;
            XmlAttribute textIdAttribute = node.Attributes["TextId"];
            if (textIdAttribute != null)
            {
                textId = textIdAttribute.Value;
            }
            // TextId is always written. When the attribute is absent, its value is null.
            view["TextId"] = textId;

            log.Debug("转化完成");
            return view;
        }
    }
}
