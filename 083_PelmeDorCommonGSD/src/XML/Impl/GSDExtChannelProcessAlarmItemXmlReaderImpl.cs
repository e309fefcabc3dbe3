/*
 * Converts process-alarm item elements to JSON. The list overload walks the nodes, calls the
 * single-node overload for each, and returns null instead of an empty array, which is why callers
 * test both null and Count. The single-node overload copies the Reason attribute and the TextId
 * attributes of the Name and Help children. It passes the DataItem children of
 * ProcessAlarmReasonAddValue to the injected diagnostic data item reader.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDExtChannelProcessAlarmItemXmlReader", Type = typeof(IGSDExtChannelProcessAlarmItemXmlReader))]
    public class GSDExtChannelProcessAlarmItemXmlReaderImpl : IGSDExtChannelProcessAlarmItemXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Data-item reader set by AppResource injection. The single-node overload calls it only
        /// when at least one DataItem child exists.
        /// </summary>
        [AppResource("GSDDiagDataItemXmlReader")]
        public IGSDDiagDataItemXmlReader DataItemXmlReader;

        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将扩展通道处理报警项节点列表转化为扩展通道处理报警项视图列表...");
            JArray result = null;

            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                result = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    JToken itemView = ToView(itemNode, namespaceManager);
                    if (itemView != null)
                    {
                        result.Add(itemView);
                    }
                }
            }

            log.Debug("转化完成");

            // Null or empty input ends here as null rather than an empty array. A list of n nodes
            // otherwise yields n views in document order.
            if (result != null && result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将扩展通道处理报警项节点转化为扩展通道处理报警项视图...");
            JToken result = new JObject();

            string reason = null;
            // Reason is kept as the raw attribute string, with no parsing. The key is written even
            // when the attribute is absent, and then holds null.
            XmlAttribute reasonAttr = itemNode.Attributes["Reason"];
            if (reasonAttr != null)
            {
                reason = reasonAttr.Value;
            }
            result["Reason"] = reason;

            string nameId = null;
            // Only the first gsd:Name child is read, and only its TextId attribute. A missing
            // child or a missing attribute leaves NameTextId null.
            XmlNode nameNode = itemNode.SelectSingleNode("gsd:Name", namespaceManager);
            if (nameNode != null)
            {
                XmlAttribute nameIdAttr = nameNode.Attributes["TextId"];
                if (nameIdAttr != null)
                {
                    nameId = nameIdAttr.Value;
                }
            }
            result["NameTextId"] = nameId;

            string helpId = null;
            XmlNode helpNode = itemNode.SelectSingleNode("gsd:Help", namespaceManager);
            if (helpNode != null)
            {
                XmlAttribute helpIdAttr = helpNode.Attributes["TextId"];
                if (helpIdAttr != null)
                {
                    helpId = helpIdAttr.Value;
                }
            }
            result["HelpTextId"] = helpId;

            // Unlike the string fields, ProcessAlarmReasonAddValue is left out entirely when the
            // element, its DataItem children or the converted array is missing or empty. For
            // example, an item with Reason="3" and no children gives
            // {"Reason":"3","NameTextId":null,"HelpTextId":null}.
            XmlNode extChannelAddValueNode = itemNode.SelectSingleNode("gsd:ProcessAlarmReasonAddValue", namespaceManager);
            if (extChannelAddValueNode != null)
            {
                XmlNodeList extChannelAddValueItemNodeList = extChannelAddValueNode.SelectNodes("gsd:DataItem", namespaceManager);
                if (extChannelAddValueItemNodeList != null && extChannelAddValueItemNodeList.Count > 0)
                {
                    JArray extChannelAddValueItemViewList = DataItemXmlReader.ToView(extChannelAddValueItemNodeList, namespaceManager);
                    if (extChannelAddValueItemViewList != null && extChannelAddValueItemViewList.Count > 0)
                    {
                        result["ProcessAlarmReasonAddValue"] = extChannelAddValueItemViewList;
                    }
                }
            }

            log.Debug("转化完成");
            return result;
        }
    }
}
