/*
 * Converts gsd:SystemDefinedChannelProcessAlarmItem elements into JSON objects, either singly or
 * as a list built by calling the single-node overload on each node in document order. Unlike the
 * profile item reader, an item view carries no attributes or text ids. Its only possible key is
 * ExtChannelProcessAlarmList, filled from the first such child by the
 * ExtChannelProcessAlarmListXmlReader field, which must be set before use.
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
    /// GSD系统定义的通道处理警报项xml阅读器实现
    /// </summary>
    [AppService(Name = "GSDSystemDefinedChannelProcessAlarmItemXmlReader", Type = typeof(IGSDSystemDefinedChannelProcessAlarmItemXmlReader))]
    public class GSDSystemDefinedChannelProcessAlarmItemXmlReaderImpl : IGSDSystemDefinedChannelProcessAlarmItemXmlReader
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        // Ext通道处理警报列表xml阅读器
        [AppResource("GSDExtChannelProcessAlarmListXmlReader")]
        public IGSDExtChannelProcessAlarmListXmlReader ExtChannelProcessAlarmListXmlReader;
        /// <summary>
        /// 将xml节点转化为视图
        /// </summary>
        /// <param name="itemNodeList">项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>JToken</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将系统定义通道处理警报项节点列表转化为系统定义通道处理警报项视图列表...");

            // 系统定义通道处理警报项视图列表
            JArray systemDefinedChannelProcessAlarmItemViewList = null;

            // A null list and an empty list both fall through to the null return below.
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                systemDefinedChannelProcessAlarmItemViewList = new JArray();

                // 遍历每个项节点
                foreach (XmlNode itemNode in itemNodeList)
                {
                    // Each item node becomes one array element, in the same order as the nodes.
                    JToken systemDefinedChannelProcessAlarmItemView = this.ToView(itemNode, namespaceManager);
                    if (systemDefinedChannelProcessAlarmItemView != null)
                    {
                        systemDefinedChannelProcessAlarmItemViewList.Add(systemDefinedChannelProcessAlarmItemView);
                    }
                }
            }

            log.Debug("转化完成");

            // Returns null instead of an empty array, matching the profile item reader, so the
            // alarm list reader's null and Count checks apply to both.
            if (systemDefinedChannelProcessAlarmItemViewList != null && systemDefinedChannelProcessAlarmItemViewList.Count > 0)
            {
                return systemDefinedChannelProcessAlarmItemViewList;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 将xml节点转化为视图
        /// </summary>
        /// <param name="itemNode">项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>JToken</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将系统定义通道处理警报项节点转化为系统定义通道处理警报项视图...");

            // 系统定义通道处理警报项视图
            JToken systemDefinedChannelProcessAlarmItemView = new JObject();

            // ExtChannelProcessAlarmList
            XmlNode extChannelProcessAlarmListNode = itemNode.SelectSingleNode("gsd:ExtChannelProcessAlarmList", namespaceManager);
            // Only the first matching child is read; if there is none, or the nested reader
            // returns null, the item becomes an empty object {}.
            if (extChannelProcessAlarmListNode != null)
            {
                JToken extChannelProcessAlarmList = ExtChannelProcessAlarmListXmlReader.ToView(extChannelProcessAlarmListNode, namespaceManager);
                if (extChannelProcessAlarmList != null)
                {
                    // Empty objects are still added to the array, so two items without that child
                    // give an array of two empty objects, not null.
                    systemDefinedChannelProcessAlarmItemView["ExtChannelProcessAlarmList"] = extChannelProcessAlarmList;
                }
            }

            log.Debug("转化完成");

            // Never null, even when the item has no content at all.
            return systemDefinedChannelProcessAlarmItemView;
        }
    }
}
