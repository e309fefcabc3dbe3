/*
 * Converts gsd:ProfileChannelProcessAlarmItem elements into JSON objects, either one at a time or
 * as a list. The list overload calls the single-node overload on each node in document order and
 * returns the collected array, or null when the input is null, empty or produces nothing. Each
 * item view holds the Reason and API attributes and the TextId attributes of its gsd:Name and
 * gsd:Help children. A nested gsd:ExtChannelProcessAlarmList child is passed to the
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
    /// GSD Profile通道处理警报项xml阅读器实现
    /// </summary>
    [AppService(Name = "GSDProfileChannelProcessAlarmItemXmlReader", Type = typeof(IGSDProfileChannelProcessAlarmItemXmlReader))]
    public class GSDProfileChannelProcessAlarmItemXmlReaderImpl : IGSDProfileChannelProcessAlarmItemXmlReader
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
            log.Debug("将简要通道处理警报项节点列表转化为简要通道处理警报项视图列表...");

            // 简要通道处理警报项视图列表
            JArray abbreviatedChannelProcessAlarmItemViewList = null;

            // A null list and an empty list both fall through to the null return below.
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                abbreviatedChannelProcessAlarmItemViewList = new JArray();

                // 遍历每个项节点
                foreach (XmlNode itemNode in itemNodeList)
                {
                    // Each item node becomes one array element in document order; for example,
                    // three item nodes give a three-element array.
                    JToken abbreviatedChannelProcessAlarmItemView = this.ToView(itemNode, namespaceManager);
                    if (abbreviatedChannelProcessAlarmItemView != null)
                    {
                        abbreviatedChannelProcessAlarmItemViewList.Add(abbreviatedChannelProcessAlarmItemView);
                    }
                }
            }

            log.Debug("转化完成");

            // Returns null instead of an empty array, which is why the alarm list reader checks
            // both null and Count.
            if (abbreviatedChannelProcessAlarmItemViewList != null && abbreviatedChannelProcessAlarmItemViewList.Count > 0)
            {
                return abbreviatedChannelProcessAlarmItemViewList;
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
            // The view starts as an empty object, and every key below is added to it in turn.
            log.Debug("将简要通道处理警报项节点转化为简要通道处理警报项视图...");

            // 简要通道处理警报项视图
            JToken abbreviatedChannelProcessAlarmItemView = new JObject();

            // 原因
            string reason = null;
            // 原因属性
            XmlAttribute reasonAttr = itemNode.Attributes["Reason"];
            // Reason is kept as the raw attribute string with no numeric parsing.
            if (reasonAttr != null)
            {
                reason = reasonAttr.Value;
            }
            // The key is written even when the value is null, so Reason and API are always
            // present.
            abbreviatedChannelProcessAlarmItemView["Reason"] = reason;

            // API
            string api = null;
            // API属性
            XmlAttribute apiAttr = itemNode.Attributes["API"];
            if (apiAttr != null)
            {
                api = apiAttr.Value;
            }
            abbreviatedChannelProcessAlarmItemView["API"] = api;

            // 名称文本Id
            string nameTextId = null;
            // 名称属性节点
            XmlNode nameAttrNode = itemNode.SelectSingleNode("gsd:Name", namespaceManager);
            // Only the first gsd:Name child is read; a Name element without TextId leaves
            // NameTextId null, the same as a missing Name.
            if (nameAttrNode != null)
            {
                XmlAttribute textIdAttr = nameAttrNode.Attributes["TextId"];
                if (textIdAttr != null)
                {
                    // 名称文本Id
                    nameTextId = textIdAttr.Value;
                }
            }
            // NameTextId holds only the text id, not the resolved text, so consumers must look it
            // up elsewhere.
            abbreviatedChannelProcessAlarmItemView["NameTextId"] = nameTextId;

            // 帮助文本Id
            string helpTextId = null;
            // 帮助属性节点
            XmlNode helpAttrNode = itemNode.SelectSingleNode("gsd:Help", namespaceManager);
            // Help is handled like Name: the first gsd:Help child, and null when either the
            // element or its TextId is missing.
            if (helpAttrNode != null)
            {
                XmlAttribute textIdAttr = helpAttrNode.Attributes["TextId"];
                if (textIdAttr != null)
                {
                    // 帮助文本Id
                    helpTextId = textIdAttr.Value;
                }
            }
            abbreviatedChannelProcessAlarmItemView["HelpTextId"] = helpTextId;

            // ExtChannelProcessAlarmList
            XmlNode extChannelProcessAlarmListNode = itemNode.SelectSingleNode("gsd:ExtChannelProcessAlarmList", namespaceManager);
            // Unlike the text ids, this key is added only when the child exists and the nested
            // reader returns non-null, so consumers must treat it as optional.
            if (extChannelProcessAlarmListNode != null)
            {
                JToken extChannelProcessAlarmList = ExtChannelProcessAlarmListXmlReader.ToView(extChannelProcessAlarmListNode, namespaceManager);
                if (extChannelProcessAlarmList != null)
                {
                    abbreviatedChannelProcessAlarmItemView["ExtChannelProcessAlarmList"] = extChannelProcessAlarmList;
                }
            }

            log.Debug("转化完成");

            // Never null: an item with no attributes or children still gives four null-valued
            // keys, Reason, API, NameTextId and HelpTextId.
            return abbreviatedChannelProcessAlarmItemView;
        }
    }
}
