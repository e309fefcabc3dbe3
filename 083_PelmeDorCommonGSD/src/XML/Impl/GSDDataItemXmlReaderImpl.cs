/*
 * Converts GSD DataItem elements into JSON objects describing one data item: its id, data type,
 * length, text id and two flags, plus its bit items when the item is marked for use as bits. Bit
 * items come from the service registered as GSDBitDataItemXmlReader. This service is in turn
 * requested under the name GSDDataItemXmlReader by the channel, input and output readers. The list
 * overload collects single-node results in XML order and returns null when the list is empty.
 */
using System;
using System.Xml;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// 数据项XML读取实现
    /// </summary>
    [AppService(
		Name = "GSDDataItemXmlReader",
		Type = typeof(IGSDDataItemXmlReader)
	)]
    public class GSDDataItemXmlReaderImpl
        : IGSDDataItemXmlReader
    {
        /// <summary>
        /// Only reached when UseAsBits is true and BitDataItem children exist.
        /// </summary>
        [AppResource("GSDBitDataItemXmlReader")]
        public IGSDBitDataItemXmlReader BitXmlReader;

        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Returns null for a null or empty list, so callers can omit DataItemList instead of
        /// storing an empty array.
        /// </summary>
        public JArray ToView(XmlNodeList dataItemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将数据项节点列表转化为数据项视图列表...");
            JArray dataItemListView = null;
            if (dataItemNodeList != null && dataItemNodeList.Count > 0)
            {
                dataItemListView = new JArray();
                foreach (XmlNode dataItemNode in dataItemNodeList)
                {
                    JToken dataItemView = ToView(dataItemNode, namespaceManager);
                    if (dataItemView != null)
                    {
                        dataItemListView.Add(dataItemView);
                    }
                }
            }
            log.Debug("转化完成");
            if (dataItemListView != null && dataItemListView.Count > 0)
            {
                return dataItemListView;
            }
            return null;
        }

        public JToken ToView(XmlNode dataItemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将数据项节点转化为数据项视图...");
            JToken view = new JObject();
            string gsdId = null;
            XmlAttribute idAttribute = dataItemNode.Attributes["Id"];
            if (idAttribute != null)
            {
                gsdId = idAttribute.Value;
            }
            // The XML attribute Id is exposed under the key GSDId. It is written even when absent,
            // as null. DataType and TextId below follow the same rule.
            view["GSDId"] = gsdId;

            string dataType = null;
            XmlAttribute dataTypeAttribute = dataItemNode.Attributes["DataType"];
            if (dataTypeAttribute != null)
            {
                dataType = dataTypeAttribute.Value;
            }
            view["DataType"] = dataType;

            int length = 0;
            XmlAttribute lengthAttribute = dataItemNode.Attributes["Length"];
            if (lengthAttribute != null)
            {
                string lengthString = lengthAttribute.Value;
                if (!string.IsNullOrEmpty(lengthString))
                {
                    // Length falls back to 0 when missing, empty, non-numeric or out of int range.
                    // Only the last two cases are logged.
                    try
                    {
                        length = int.Parse(lengthString);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            view["Length"] = length;
            


            bool subordinate = false;
            XmlAttribute subordinateAttribute = dataItemNode.Attributes["Subordinate"];
            if (subordinateAttribute != null)
            {
                string subordinateString = subordinateAttribute.Value;
                // Exact, case-sensitive match: "true" gives true, while "True" or "1" give false,
                // and nothing is logged. This differs from UseAsBits below, which is parsed with
                // bool.Parse.
                subordinate = (subordinateString == "true");
            }
            view["Subordinate"] = subordinate;
            
            
            string textId = null;
            XmlAttribute textIdAttribute = dataItemNode.Attributes["TextId"];
            if (textIdAttribute != null)
            {
                textId = textIdAttribute.Value;
            }
            view["TextId"] = textId;

            
            

            bool useAsBits = false;
            XmlAttribute useAsBitsAttribute = dataItemNode.Attributes["UseAsBits"];
            if (useAsBitsAttribute != null)
            {
                string useAsBitsString = useAsBitsAttribute.Value;
                if (!string.IsNullOrEmpty(useAsBitsString))
                {
                    // bool.Parse ignores case and surrounding whitespace, so "True" and " true "
                    // both give true. Any other text, such as "1", is logged and leaves the flag
                    // false.
                    try
                    {
                        useAsBits = bool.Parse(useAsBitsString);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为布尔类型");
                    }
                }
            }
            view["UseAsBits"] = useAsBits;


            // BitDataItem children are ignored entirely unless UseAsBits is true. For example,
            // UseAsBits="false" with two BitDataItem children yields no BitDataItemList key.
            if (useAsBits)
            {
                // Only direct BitDataItem children of this data item are selected.
                XmlNodeList bitItemNodeList = dataItemNode.SelectNodes("gsd:BitDataItem", namespaceManager);
                if (bitItemNodeList != null && bitItemNodeList.Count > 0)
                {
                    JArray bitItemListView = BitXmlReader.ToView(bitItemNodeList, namespaceManager);
                    if (bitItemListView != null && bitItemListView.Count > 0)
                    {
                        view["BitDataItemList"] = bitItemListView;
                    }
                }
            }

            log.Debug("转化完成");
            // Key order follows the assignments above. When BitDataItemList is present, it comes
            // last.
            return view;
        }
    }
}
