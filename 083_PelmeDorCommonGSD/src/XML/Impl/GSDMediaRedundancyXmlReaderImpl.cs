/*
 * Converts a media redundancy XML element into a JSON object. Role and count attributes are copied
 * as strings, and flag attributes become booleans. An optional gsd:Interconnection child is handed
 * to a separate reader, whose non-null result is stored under the Interconnection key. The
 * interconnection reader field is never assigned in this class and must be set before an element
 * with that child is converted.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using PelmeDor.Common.GSD;
using PelmeDor.Common.GSD.XML;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// Registered as GSDMediaRedundancyXmlReader, the name GSDInterfaceSubmoduleItemXmlReaderImpl
    /// asks for in its MediaRedundancyXmlReader field.
    /// </summary>
    [AppService(Name = "GSDMediaRedundancyXmlReader", Type = typeof(IGSDMediaRedundancyXmlReader))]
    public class GSDMediaRedundancyXmlReaderImpl : IGSDMediaRedundancyXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only when an Interconnection child exists; if it is still null then, ToView throws
        /// NullReferenceException.
        /// </summary>
        [AppResource("GSDInterconnectionXmlReader")]
        public IGSDInterconnectionXmlReader InterconnectionXmlReader;

        /// <summary>
        /// Always returns a new JObject, never null, so the caller always stores a MediaRedundancy
        /// key when the element exists. It throws for non-element nodes, whose Attributes is null.
        /// </summary>
        public JToken ToView(XmlNode redundancyNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将介质冗余节点转化为介质冗余视图...");

            JToken redundancyView = new JObject();

            // Both role attributes default to Client independently. An attribute that is present
            // but empty stores an empty string rather than the default.
            string supportedRoleValue = "Client"; // 默认值
            XmlAttribute? supportedRoleAttribute = redundancyNode.Attributes["SupportedRole"];
            if (supportedRoleAttribute != null)
            {
                supportedRoleValue = supportedRoleAttribute.Value;
            }
            redundancyView["SupportedRole"] = supportedRoleValue;

            string supportedMultipleRoleValue = "Client"; // 默认值
            XmlAttribute? supportedMultipleRoleAttribute = redundancyNode.Attributes["SupportedMultipleRole"];
            if (supportedMultipleRoleAttribute != null)
            {
                supportedMultipleRoleValue = supportedMultipleRoleAttribute.Value;
            }
            redundancyView["SupportedMultipleRole"] = supportedMultipleRoleValue;

            // No default: a missing MaxMRP_Instances writes the key with a null value, and a
            // present value stays an unparsed string.
            string? maxMRPInstancesValue = null;
            XmlAttribute? maxMRPInstancesAttribute = redundancyNode.Attributes["MaxMRP_Instances"];
            if (maxMRPInstancesAttribute != null)
            {
                maxMRPInstancesValue = maxMRPInstancesAttribute.Value;
            }
            redundancyView["MaxMRPInstances"] = maxMRPInstancesValue;

            bool mrpidSupportedValue = false; // 默认值
            // The attribute MRPD_Supported is stored under MRPDSupported. Only the exact lowercase
            // true gives true, so 1 or True read as false.
            XmlAttribute? mrpidSupportedAttribute = redundancyNode.Attributes["MRPD_Supported"];
            if (mrpidSupportedAttribute != null)
            {
                string? mrpidSupported = mrpidSupportedAttribute.Value;
                mrpidSupportedValue = mrpidSupported == "true";
            }
            redundancyView["MRPDSupported"] = mrpidSupportedValue;

            bool mrtSupportedValue = false; // 默认值
            XmlAttribute? mrtSupportedAttribute = redundancyNode.Attributes["MRT_Supported"];
            if (mrtSupportedAttribute != null)
            {
                string? mrtSupported = mrtSupportedAttribute.Value;
                mrtSupportedValue = mrtSupported == "true";
            }
            redundancyView["MRTSupported"] = mrtSupportedValue;

            bool additionalProtocolsSupportedValue = false; // 默认值
            XmlAttribute? additionalProtocolsSupportedAttribute = redundancyNode.Attributes["AdditionalProtocolsSupported"];
            if (additionalProtocolsSupportedAttribute != null)
            {
                string? additionalProtocolsSupported = additionalProtocolsSupportedAttribute.Value;
                additionalProtocolsSupportedValue = additionalProtocolsSupported == "true";
            }
            redundancyView["AdditionalProtocolsSupported"] = additionalProtocolsSupportedValue;

            bool additionalForwardingRulesSupportedValue = false; // 默认值
            XmlAttribute? additionalForwardingRulesSupportedAttribute = redundancyNode.Attributes["AdditionalForwardingRulesSupported"];
            if (additionalForwardingRulesSupportedAttribute != null)
            {
                string? additionalForwardingRulesSupported = additionalForwardingRulesSupportedAttribute.Value;
                additionalForwardingRulesSupportedValue = additionalForwardingRulesSupported == "true";
            }
            redundancyView["AdditionalForwardingRulesSupported"] = additionalForwardingRulesSupportedValue;

            // Only the first gsd:Interconnection child is read. The gsd prefix must be defined in
            // namespaceManager, or SelectSingleNode throws XPathException.
            XmlNode? interconnectionNode = redundancyNode.SelectSingleNode("gsd:Interconnection", namespaceManager);
            if (interconnectionNode != null)
            {
                JToken? interconnection = InterconnectionXmlReader.ToView(interconnectionNode, namespaceManager);
                if (interconnection != null)
                {
                    redundancyView["Interconnection"] = interconnection;
                }
            }

            log.Debug("转化完成");

            return redundancyView;
        }
    }
}
