/*
 * Converts profile diagnostic item elements to JSON. The list overload converts each node through
 * the single-node overload in document order and returns null, not an empty array, when there is
 * nothing to convert. Each item view holds the ErrorType, MaintenanceAlarmState and API attributes
 * and the TextId of the Name and Help children. Under ExtChannelAddValue it holds the array the
 * injected diagnostic data reader builds from the DataItem children.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDProfileExtChannelDiagItemXmlReader", Type = typeof(IGSDProfileExtChannelDiagItemXmlReader))]
    public class GSDProfileExtChannelDiagItemXmlReaderImpl : IGSDProfileExtChannelDiagItemXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The three item readers in this group that convert DataItem children all request this
        /// resource by the same name, GSDDiagDataItemXmlReader.
        /// </summary>
        [AppResource("GSDDiagDataItemXmlReader")]
        public IGSDDiagDataItemXmlReader DataItemXmlReader;

        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将简要扩展通道诊断项节点列表转化为简要扩展通道诊断项视图列表...");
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

            // Null or empty input returns null. A list of n nodes otherwise yields n views.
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
            log.Debug("将简要扩展通道诊断项节点转化为简要扩展通道诊断项视图...");
            JToken result = new JObject();

            string errorType = null;
            // ErrorType stays the raw attribute string with no numeric parsing, so "0x10" and "16"
            // are kept exactly as given.
            XmlAttribute errorTypeAttr = itemNode.Attributes["ErrorType"];
            if (errorTypeAttr != null)
            {
                errorType = errorTypeAttr.Value;
            }
            result["ErrorType"] = errorType;

            // Unlike the other fields, MaintenanceAlarmState falls back to "D" when the attribute
            // is absent, so the key is never null. An attribute that is present but empty gives
            // "".
            string maintenanceAlarmState = "D";
            XmlAttribute maintenanceAlarmStateAttr = itemNode.Attributes["MaintenanceAlarmState"];
            if (maintenanceAlarmStateAttr != null)
            {
                maintenanceAlarmState = maintenanceAlarmStateAttr.Value;
            }
            result["MaintenanceAlarmState"] = maintenanceAlarmState;

            string api = null;
            // API is optional and holds null when absent.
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

            // ExtChannelAddValue is written only if the element exists, has DataItem children, and
            // the reader returns a non-empty array; otherwise the key is absent rather than null.
            // For example, ErrorType="5" with no children gives
            // {"ErrorType":"5","MaintenanceAlarmState":"D","API":null,"NameTextId":null,"HelpTextId":null}.
            XmlNode extChannelAddValueNode = itemNode.SelectSingleNode("gsd:ExtChannelAddValue", namespaceManager);
            if (extChannelAddValueNode != null)
            {
                XmlNodeList extChannelAddValueItemNodeList = extChannelAddValueNode.SelectNodes("gsd:DataItem", namespaceManager);
                if (extChannelAddValueItemNodeList != null && extChannelAddValueItemNodeList.Count > 0)
                {
                    JArray extChannelAddValueItemViewList = DataItemXmlReader.ToView(extChannelAddValueItemNodeList, namespaceManager);
                    if (extChannelAddValueItemViewList != null && extChannelAddValueItemViewList.Count > 0)
                    {
                        result["ExtChannelAddValue"] = extChannelAddValueItemViewList;
                    }
                }
            }

            log.Debug("转化完成");
            return result;
        }
    }
}
