/*
 * Converts profile process-alarm item elements to JSON views. The list overload runs the
 * single-node overload over each node in order and returns null when the input is null or empty.
 * Each view records Reason and API, the TextId attributes of the Name and Help children, and,
 * under ProcessAlarmReasonAddValue, the DataItem children as converted by the injected diagnostic
 * data reader. It differs from the non-profile process-alarm item reader only in the added API
 * field.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDProfileExtChannelProcessAlarmItemXmlReader", Type = typeof(IGSDProfileExtChannelProcessAlarmItemXmlReader))]
    public class GSDProfileExtChannelProcessAlarmItemXmlReaderImpl : IGSDProfileExtChannelProcessAlarmItemXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GSDDiagDataItemXmlReader")]
        public IGSDDiagDataItemXmlReader DataItemXmlReader;

        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将简要扩展通道处理报警项节点列表转化为简要扩展通道处理报警项视图列表...");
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

            // A null or empty node list comes out as null, so the list reader's null-and-Count
            // checks cover both cases.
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
            log.Debug("将简要扩展通道处理报警项节点转化为简要扩展通道处理报警项视图...");
            JToken result = new JObject();

            string reason = null;
            XmlAttribute reasonAttr = itemNode.Attributes["Reason"];
            if (reasonAttr != null)
            {
                reason = reasonAttr.Value;
            }
            result["Reason"] = reason;

            string api = null;
            // API is the one field the non-profile process-alarm reader does not read. A missing
            // attribute gives null.
            XmlAttribute apiAttr = itemNode.Attributes["API"];
            if (apiAttr != null)
            {
                api = apiAttr.Value;
            }
            result["API"] = api;

            string nameId = null;
            // Only the first gsd:Name child and its TextId are read. If either is missing,
            // NameTextId is null.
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

            // The key is added only for a non-empty converted array, so consumers must treat a
            // missing key as no additional values. For example, Reason="2" and API="0" with no
            // children give {"Reason":"2","API":"0","NameTextId":null,"HelpTextId":null}.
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
