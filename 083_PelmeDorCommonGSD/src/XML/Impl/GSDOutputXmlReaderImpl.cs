/*
 * Converts a GSD Output element into a JSON object shaped like the input reader's: Consistency,
 * plus optional DataItemList and ChannelList built by the shared data item and channel readers.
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
    /// 输出组XML读取实现
    /// </summary>
    [AppService(
		Name = "GSDOutputXmlReader",
		Type = typeof(IGSDOutputXmlReader)
	)]
    public class GSDOutputXmlReaderImpl
        : IGSDOutputXmlReader
    {
        /// <summary>
        /// These resolve to the same service names the input reader uses, so input and output items
        /// are converted the same way.
        /// </summary>
        [AppResource("GSDDataItemXmlReader")]
        public IGSDDataItemXmlReader DataItemXmlReader;

        [AppResource("GSDChannelXmlReader")]
        public IGSDChannelXmlReader ChannelXmlReader;

        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// namespaceManager must map the gsd prefix, or SelectNodes throws an XPathException.
        /// </summary>
        public JToken ToView(XmlNode outputNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将输出分组节点转化为输出分组视图...");
            JToken view = new JObject();
            string consistency = null;
            XmlAttribute consistencyAttribute = outputNode.Attributes["Consistency"];
            if (consistencyAttribute != null)
            {
                consistency = consistencyAttribute.Value;
            }
            // Written as null when Consistency is absent, so the key is always present.
            view["Consistency"] = consistency;

            XmlNodeList dataItemNodeList = outputNode.SelectNodes("gsd:DataItem", namespaceManager);
            // For example, an Output with one DataItem and no Channel yields Consistency and a
            // one-entry DataItemList, with no ChannelList key.
            if (dataItemNodeList != null && dataItemNodeList.Count > 0)
            {
                JArray dataItemListView = DataItemXmlReader.ToView(dataItemNodeList, namespaceManager);
                if (dataItemListView != null && dataItemListView.Count > 0)
                {
                    view["DataItemList"] = dataItemListView;
                }
            }

            // Only direct Channel children are read. The key is skipped when the channel reader
            // returns null.
            XmlNodeList channelNodeList = outputNode.SelectNodes("gsd:Channel", namespaceManager);
            if (channelNodeList != null && channelNodeList.Count > 0)
            {
                JArray channelListView = ChannelXmlReader.ToView(channelNodeList, namespaceManager);
                if (channelListView != null && channelListView.Count > 0)
                {
                    view["ChannelList"] = channelListView;
                }
            }
            log.Debug("转化完成");
            // Always returns an object, even when no lists were found.
            return view;
        }
    }
}
