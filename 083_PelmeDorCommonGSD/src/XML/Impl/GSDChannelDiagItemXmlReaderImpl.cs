/*
 * Turns GSD channel diagnosis item nodes into JSON objects and arrays. The list overload passes
 * each node through the single-node overload and returns null for an absent or empty list. The
 * single-node overload copies ErrorType, defaults MaintenanceAlarmState to D, and takes the TextId
 * of the Name and Help children. It hands an ExtChannelDiagList child to the injected
 * extended-list reader and attaches that result only when it is non-null.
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
    [AppService(Name = "GSDChannelDiagItemXmlReader", Type = typeof(IGSDChannelDiagItemXmlReader))]
    public class GSDChannelDiagItemXmlReaderImpl : IGSDChannelDiagItemXmlReader
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


        /// <summary>
        /// It is called without a null check, so it must be injected before any item with an
        /// ExtChannelDiagList child is converted.
        /// </summary>
        [AppResource("GSDExtChannelDiagListXmlReader")]
        public IGSDExtChannelDiagListXmlReader ExtChannelDiagListXmlReader;


        /// <summary>
        /// For three item nodes the result is a three-element array in document order. For zero
        /// nodes or a null list the result is null, not an empty array.
        /// </summary>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将通道诊断项节点列表转化为通道诊断项视图列表...");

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
            log.Debug("将通道诊断项节点转化为通道诊断项视图...");

            JToken rDiagItem = new JObject();


            // 错误类型
            String errorType = null;
            XmlAttribute errorTypeAttribute = itemNode.Attributes["ErrorType"];
            if (errorTypeAttribute != null)
            {
                errorType = errorTypeAttribute.Value;
            }
            rDiagItem["ErrorType"] = errorType;

            // 维护状态信号或警示
            String maintenanceAlarmState = "D";
            // D is used only when the attribute is absent; an empty attribute yields an empty
            // string.
            XmlAttribute maintenanceAlarmStateAttribute = itemNode.Attributes["MaintenanceAlarmState"];
            if (maintenanceAlarmStateAttribute != null)
            {
                maintenanceAlarmState = maintenanceAlarmStateAttribute.Value;
            }
            rDiagItem["MaintenanceAlarmState"] = maintenanceAlarmState;

            // 诊断信息名称文本ID
            String nameTextId = null;
            // Name and Help are read the same way: the TextId of the first matching child, or null
            // if the child or its attribute is missing.
            XmlNode nameNode = itemNode.SelectSingleNode("gsd:Name", namespaceManager);
            if (nameNode != null)
            {
                XmlAttribute nameTextIdAttribute = nameNode.Attributes["TextId"];
                if (nameTextIdAttribute != null)
                {
                    nameTextId = nameTextIdAttribute.Value;
                }
            }
            rDiagItem["NameTextId"] = nameTextId;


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
            rDiagItem["HelpTextId"] = helpTextId;

            // 扩展通道诊断列表
            XmlNode extChannelDiagListNode = itemNode.SelectSingleNode("gsd:ExtChannelDiagList", namespaceManager);
            if (extChannelDiagListNode != null)
            {
                // The whole ExtChannelDiagList element is passed, not its item children, so that
                // reader decides which children to select. A null result leaves the key out.
                JToken rExtChannelDiagList = this.ExtChannelDiagListXmlReader.ToView(extChannelDiagListNode, namespaceManager);
                if (rExtChannelDiagList != null)
                {
                    rDiagItem["ExtChannelDiagList"] = rExtChannelDiagList;
                }
            }


            log.Debug("转化完成");

            // Every key except ExtChannelDiagList is always present, possibly holding null.
            return rDiagItem;
        }
    }
}
