/*
 * Converts GSD channel process alarm item nodes to JSON. The list overload passes each node, in
 * order, through the single-node overload and returns null for a missing or empty list. The
 * single-node overload copies Reason and the TextId of the Name and Help children. It also gathers
 * the ExtChannelProcessAlarmItem elements under an ExtChannelProcessAlarmList child and passes
 * them as a node list to the injected extended-item reader.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SQLite;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDChannelProcessAlarmItemXmlReader", Type = typeof(IGSDChannelProcessAlarmItemXmlReader))]
    public class GSDChannelProcessAlarmItemXmlReaderImpl : IGSDChannelProcessAlarmItemXmlReader
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


        /// <summary>
        /// Injected under GSDExtChannelProcessAlarmItemXmlReader and called only through its
        /// node-list overload. It must be set before any item with extended alarm entries is
        /// converted.
        /// </summary>
        [AppResource("GSDExtChannelProcessAlarmItemXmlReader")]
        public IGSDExtChannelProcessAlarmItemXmlReader ExtChannelProcessAlarmItemXmlReader;


        /// <summary>
        /// Returns null, not an empty array, for a null or empty input. Each node yields one
        /// element because the single-node overload always returns a new object.
        /// </summary>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将通道处理报警项节点列表转化为通道处理报警项视图列表...");

            JArray rAlarmItemList = null;
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                rAlarmItemList = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    JToken rAlarmItem = ToView(itemNode, namespaceManager);
                    if (rAlarmItem != null)
                    {
                        rAlarmItemList.Add(rAlarmItem);
                    }
                }
            }

            log.Debug("转化完成");

            if (rAlarmItemList != null && rAlarmItemList.Count > 0)
            {
                return rAlarmItemList;
            }

            return null;
        }

        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将通道处理报警项节点转化为通道处理报警项视图...");

            JToken rAlarmItem = new JObject();

            // 发生原因
            String reason = null;
            // Reason has no default, so an absent attribute leaves the key holding null.
            XmlAttribute reasonAttribute = itemNode.Attributes["Reason"];
            if (reasonAttribute != null)
            {
                reason = reasonAttribute.Value;
            }
            rAlarmItem["Reason"] = reason;

            // 诊断信息名称文本ID
            String nameTextId = null;
            // Name and Help each use the TextId of their first matching child, or null when the
            // child or its attribute is missing.
            XmlNode nameNode = itemNode.SelectSingleNode("gsd:Name", namespaceManager);
            if (nameNode != null)
            {
                XmlAttribute nameTextIdAttribute = nameNode.Attributes["TextId"];
                if (nameTextIdAttribute != null)
                {
                    nameTextId = nameTextIdAttribute.Value;
                }
            }
            rAlarmItem["NameTextId"] = nameTextId;


            // 帮助文本
            String helpTextId = null;
            XmlNode helpNode = itemNode.SelectSingleNode("gsd:Help", namespaceManager);
            if (helpNode != null)
            {
                XmlAttribute helpTextIdAttribute = helpNode.Attributes["TextId"];
                if (helpTextIdAttribute != null)
                {
                    helpTextId = helpTextIdAttribute.Value;
                }
            }
            rAlarmItem["HelpTextId"] = helpTextId;


            // Unlike the diagnosis item readers, this reader selects the list's item children
            // itself. It stores the returned array directly, so ExtChannelProcessAlarmList holds
            // an array, not a nested object.
            XmlNode extChannelProcessAlarmListNode = itemNode.SelectSingleNode("gsd:ExtChannelProcessAlarmList", namespaceManager);
            if (extChannelProcessAlarmListNode != null)
            {
                XmlNodeList extChannelProcessAlarmItemNodeList = extChannelProcessAlarmListNode.SelectNodes("gsd:ExtChannelProcessAlarmItem", namespaceManager);
                if (extChannelProcessAlarmItemNodeList != null && extChannelProcessAlarmItemNodeList.Count > 0)
                {
                    JArray rExtChannelProcessAlarmItemList = ExtChannelProcessAlarmItemXmlReader.ToView(extChannelProcessAlarmItemNodeList, namespaceManager);
                    // The key is omitted when the list element is missing, has no item children,
                    // or the reader returns null or an empty array.
                    if (rExtChannelProcessAlarmItemList != null && rExtChannelProcessAlarmItemList.Count > 0)
                    {
                        rAlarmItem["ExtChannelProcessAlarmList"] = rExtChannelProcessAlarmItemList;
                    }
                }
            }

            log.Debug("转化完成");

            return rAlarmItem;
        }
    }
}
