/*
 * Converts a GSD Input element into a JSON object holding its Consistency text and the lists built
 * from its DataItem and Channel children, each by the reader registered for that kind.
 * GSDOutputXmlReaderImpl follows the same steps for Output, so the two views have the same shape.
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
    /// 输入组XML读取实现
    /// </summary>
    [AppService(
		Name = "GSDInputXmlReader",
		Type = typeof(IGSDInputXmlReader)
	)]
    public class GSDInputXmlReaderImpl
        : IGSDInputXmlReader
    {
        /// <summary>
        /// These readers are called without null checks, only when at least one matching child
        /// exists.
        /// </summary>
        [AppResource("GSDDataItemXmlReader")]
        public IGSDDataItemXmlReader DataItemXmlReader;

        [AppResource("GSDChannelXmlReader")]
        public IGSDChannelXmlReader ChannelXmlReader;

        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// namespaceManager must map the gsd prefix, or SelectNodes throws an XPathException.
        /// </summary>
        public JToken ToView(XmlNode inputNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将输入分组节点转化为输入分组视图...");
            JToken view = new JObject();
            string consistency = null;
            XmlAttribute consistencyAttribute = inputNode.Attributes["Consistency"];
            if (consistencyAttribute != null)
            {
                consistency = consistencyAttribute.Value;
            }
            // Consistency is copied verbatim and written as null when absent.
            view["Consistency"] = consistency;

            XmlNodeList dataItemNodeList = inputNode.SelectNodes("gsd:DataItem", namespaceManager);
            // Only direct children are selected. Elements nested deeper, such as a Channel's Data
            // child, are not included here.
            if (dataItemNodeList != null && dataItemNodeList.Count > 0)
            {
                JArray dataItemListView = DataItemXmlReader.ToView(dataItemNodeList, namespaceManager);
                if (dataItemListView != null && dataItemListView.Count > 0)
                {
                    view["DataItemList"] = dataItemListView;
                }
            }

            // Channels are read after data items, so ChannelList follows DataItemList in the view.
            // Either key is omitted when its reader returns null.
            XmlNodeList channelNodeList = inputNode.SelectNodes("gsd:Channel", namespaceManager);
            if (channelNodeList != null && channelNodeList.Count > 0)
            {
                JArray channelListView = ChannelXmlReader.ToView(channelNodeList, namespaceManager);
                if (channelListView != null && channelListView.Count > 0)
                {
                    view["ChannelList"] = channelListView;
                }
            }

            log.Debug("转化完成");
            // Always returns an object that holds at least Consistency.
            return view;
        }
    }
}
