/*
 * Builds the JSON view of a channel-process-alarm list element by collecting its direct
 * gsd:ChannelProcessAlarmItem, gsd:SystemDefinedChannelProcessAlarmItem and
 * gsd:ProfileChannelProcessAlarmItem children and passing each group to its own item reader held
 * in a field. Each group's array is stored under its own key only when that reader returns a
 * non-empty array, so a group that is absent is a missing key rather than an empty array. The
 * three reader fields are not assigned in this class and must be set before ToView runs. The
 * namespace manager must map the gsd prefix, because every XPath here uses it.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;


namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD通道处理警报列表xml阅读器实现
    /// </summary>
    [AppService(Name = "GSDChannelProcessAlarmListXmlReader", Type = typeof(IGSDChannelProcessAlarmListXmlReader))]
    public class GSDChannelProcessAlarmListXmlReaderImpl : IGSDChannelProcessAlarmListXmlReader
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 通道处理警报项xml阅读器
        [AppResource("GSDChannelProcessAlarmItemXmlReader")]
        public IGSDChannelProcessAlarmItemXmlReader ChannelProcessAlarmItemXmlReader;

        // 系统定义的通道处理警报项xml阅读器
        [AppResource("GSDSystemDefinedChannelProcessAlarmItemXmlReader")]
        public IGSDSystemDefinedChannelProcessAlarmItemXmlReader SystemDefinedChannelProcessAlarmItemXmlReader;

        // Profile的通道处理警报项xml阅读器
        [AppResource("GSDProfileChannelProcessAlarmItemXmlReader")]
        public IGSDProfileChannelProcessAlarmItemXmlReader ProfileChannelProcessAlarmItemXmlReader;
        /// <summary>
        /// 将xml节点转化为视图
        /// </summary>
        /// <param name="itemNode">列表节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>JToken</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            // Keys are added in a fixed order of plain items, system-defined items, then profile
            // items, whatever order the children have in the XML.
            log.Debug("将通道处理警报列表节点转化为通道处理警报列表视图...");

            // 通道处理警报列表
            JToken channelProcessAlarmList = new JObject();

            // 通道处理警报项节点列表
            XmlNodeList channelProcessAlarmItemNodeList = itemNode.SelectNodes("gsd:ChannelProcessAlarmItem", namespaceManager);

            // The relative path matches only direct children of itemNode, so items nested deeper
            // are not collected; the Count check avoids calling the item reader when there are
            // none.
            if (channelProcessAlarmItemNodeList != null && channelProcessAlarmItemNodeList.Count > 0)
            {
                JArray channelProcessAlarmItemViewList = ChannelProcessAlarmItemXmlReader.ToView(channelProcessAlarmItemNodeList, namespaceManager);

                // A null result and an empty array are treated the same way, and both leave the
                // key unset.
                if (channelProcessAlarmItemViewList != null && channelProcessAlarmItemViewList.Count > 0)
                {
                    // The JSON key adds a List suffix to the XML element name.
                    channelProcessAlarmList["ChannelProcessAlarmItemList"] = channelProcessAlarmItemViewList;
                }
            }

            // 系统定义的通道处理警报项节点列表
            XmlNodeList systemDefinedChannelProcessAlarmItemNodeList = itemNode.SelectNodes("gsd:SystemDefinedChannelProcessAlarmItem", namespaceManager);

            // System-defined items are gathered independently of the plain items, so a list with
            // only system-defined children still yields a view holding just that key.
            if (systemDefinedChannelProcessAlarmItemNodeList != null && systemDefinedChannelProcessAlarmItemNodeList.Count > 0)
            {
                JArray systemDefinedChannelProcessAlarmItemViewList = SystemDefinedChannelProcessAlarmItemXmlReader.ToView(systemDefinedChannelProcessAlarmItemNodeList, namespaceManager);

                // The system-defined reader returns null instead of an empty array, and that case
                // is covered by the null test.
                if (systemDefinedChannelProcessAlarmItemViewList != null && systemDefinedChannelProcessAlarmItemViewList.Count > 0)
                {
                    channelProcessAlarmList["SystemDefinedChannelProcessAlarmItemList"] = systemDefinedChannelProcessAlarmItemViewList;
                }
            }

            // Profile通道处理警报项节点列表
            XmlNodeList profileChannelProcessAlarmItemNodeList = itemNode.SelectNodes("gsd:ProfileChannelProcessAlarmItem", namespaceManager);

            // Profile items follow the same pattern as the two groups above.
            if (profileChannelProcessAlarmItemNodeList != null && profileChannelProcessAlarmItemNodeList.Count > 0)
            {
                JArray profileChannelProcessAlarmItemViewList = ProfileChannelProcessAlarmItemXmlReader.ToView(profileChannelProcessAlarmItemNodeList, namespaceManager);

                // The profile reader likewise returns null for an empty result, so both checks are
                // needed.
                if (profileChannelProcessAlarmItemViewList != null && profileChannelProcessAlarmItemViewList.Count > 0)
                {
                    channelProcessAlarmList["ProfileChannelProcessAlarmItemList"] = profileChannelProcessAlarmItemViewList;
                }
            }

            log.Debug("转化完成");

            // Never null: an element with none of the three child kinds yields an empty object {}.
            return channelProcessAlarmList;
        }
    }
}
