/*
 * Converts GSD Channel elements into JSON objects with a Number and optional Data and Quality
 * parts. The Data child goes to the service registered as GSDDataItemXmlReader, so it comes back
 * in data item form (id, type, length, flags). The Quality child goes to GSDQualityXmlReader. The
 * list overload maps each Channel through the single-node overload and yields null when nothing
 * was collected. The input and output readers rely on that null to omit ChannelList.
 */
using System;
using System.Xml;
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// 通道XML读取实现
    /// </summary>
    [AppService(
		Name = "GSDChannelXmlReader",
		Type = typeof(IGSDChannelXmlReader)
	)]
    public class GSDChannelXmlReaderImpl
        : IGSDChannelXmlReader
    {
        /// <summary>
        /// These readers are called without null checks, but only when the channel has the matching
        /// child element.
        /// </summary>
        [AppResource("GSDDataItemXmlReader")]
        public IGSDDataItemXmlReader DataItemXmlReader;

        [AppResource("GSDQualityXmlReader")]
        public IGSDQualityXmlReader QualityXmlReader;

        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Null or empty input gives null. Otherwise the array keeps the XML order of the channels.
        /// </summary>
        public JArray ToView(XmlNodeList channelNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将通道节点列表转化为通道视图列表...");
            JArray channelListView = null;
            if (channelNodeList != null && channelNodeList.Count > 0)
            {
                channelListView = new JArray();
                foreach (XmlNode channelNode in channelNodeList)
                {
                    JToken channelView = ToView(channelNode, namespaceManager);
                    if (channelView != null)
                    {
                        channelListView.Add(channelView);
                    }
                }
            }
            log.Debug("转化完成");
            // Never returns an empty array. A caller receives either at least one channel or null.
            if (channelListView != null && channelListView.Count > 0)
            {
                return channelListView;
            }
            return null;
        }

        /// <summary>
        /// namespaceManager must map the gsd prefix for the Data and Quality lookups.
        /// </summary>
        public JToken ToView(XmlNode channelNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将通道节点转化为通道视图...");
            JToken view = new JObject();
            int number = 0;
            XmlAttribute numberAttribute = channelNode.Attributes["Number"];
            if (numberAttribute != null)
            {
                string numberString = numberAttribute.Value;
                if (!string.IsNullOrEmpty(numberString))
                {
                    // Number defaults to 0 when the attribute is missing, empty or unparsable. For
                    // example, Number="two" logs an error and yields 0, which looks the same in
                    // the view as a real channel 0.
                    try
                    {
                        number = int.Parse(numberString);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }
            view["Number"] = number;

            // Only the first direct gsd:Data child is read. Without one, the Data key is absent
            // rather than null.
            XmlNode dataNode = channelNode.SelectSingleNode("gsd:Data", namespaceManager);
            if (dataNode != null)
            {
                JToken dataView = DataItemXmlReader.ToView(dataNode, namespaceManager);
                if (dataView != null)
                {
                    view["Data"] = dataView;
                }
            }

            // Quality is read independently of Data, so a channel may carry either one, both or
            // neither.
            XmlNode qualityNode = channelNode.SelectSingleNode("gsd:Quality", namespaceManager);
            if (qualityNode != null)
            {
                JToken qualityView = QualityXmlReader.ToView(qualityNode, namespaceManager);
                if (qualityView != null)
                {
                    view["Quality"] = qualityView;
                }
            }
            log.Debug("转化完成");
            // Always returns an object that holds at least the Number key.
            return view;
        }
    }
}
