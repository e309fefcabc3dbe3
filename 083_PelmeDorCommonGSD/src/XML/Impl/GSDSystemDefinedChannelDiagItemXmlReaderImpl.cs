/*
 * Converts GSD system-defined channel diagnosis item nodes to JSON. The list overload passes each
 * node through the single-node overload and returns null for a missing or empty list. The
 * single-node overload reads only ErrorType and an optional ExtChannelDiagList, with no
 * MaintenanceAlarmState, Name or Help.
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
    [AppService(Name = "GSDSystemDefinedChannelDiagItemXmlReader", Type = typeof(IGSDSystemDefinedChannelDiagItemXmlReader))]
    public class GSDSystemDefinedChannelDiagItemXmlReaderImpl : IGSDSystemDefinedChannelDiagItemXmlReader
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


        /// <summary>
        /// Injected under the same service name as in the other diagnosis item readers, and called
        /// without a null check whenever an ExtChannelDiagList child exists.
        /// </summary>
        [AppResource("GSDExtChannelDiagListXmlReader")]
        public IGSDExtChannelDiagListXmlReader ExtChannelDiagListXmlReader;

        /// <summary>
        /// Returns null, not an empty array, when there is nothing to convert. Otherwise it returns
        /// one element per node in document order.
        /// </summary>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将系统定义通道诊断项节点列表转化为系统定义通道诊断项视图列表...");

            JArray rDiagItemList = null;
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                rDiagItemList = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    JToken rDiagItem = ToView(itemNode, namespaceManager);
                    if (rDiagItem != null)
                    {
                        rDiagItemList.Add(rDiagItem);
                    }
                }
            }

            log.Debug("转化完成");

            if (rDiagItemList != null && rDiagItemList.Count > 0)
            {
                return rDiagItemList;
            }

            return null;
        }

        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将系统定义通道诊断项节点转化为系统定义通道诊断项视图...");

            JToken rDiagItem = new JObject();


            // 错误类型
            String errorType = null;
            // ErrorType has no default, so an item without it produces a null value under the key.
            XmlAttribute errorTypeAttribute = itemNode.Attributes["ErrorType"];
            if (errorTypeAttribute != null)
            {
                errorType = errorTypeAttribute.Value;
            }
            rDiagItem["ErrorType"] = errorType;


            // 扩展通道诊断列表
            XmlNode extChannelDiagListNode = itemNode.SelectSingleNode("gsd:ExtChannelDiagList", namespaceManager);
            if (extChannelDiagListNode != null)
            {
                // The whole list element is passed on, and a null result leaves the key out.
                JToken rExtChannelDiagList = this.ExtChannelDiagListXmlReader.ToView(extChannelDiagListNode, namespaceManager);
                if (rExtChannelDiagList != null)
                {
                    rDiagItem["ExtChannelDiagList"] = rExtChannelDiagList;
                }
            }


            log.Debug("转化完成");

            return rDiagItem;
        }
    }
}
