/*
 * Turns a submodule item XML element, or a list of them, into a JSON object. A fixed set of
 * attributes is copied as strings, with a null or a fixed default when an attribute is missing,
 * and flag attributes become booleans. Each known child element is passed to a separate reader,
 * and that reader's non-null result is stored under its own key. The list overload calls the
 * single-node overload for each node and gives null instead of an empty array. The eight reader
 * fields are never assigned here, and every child path uses the gsd prefix, which the namespace
 * manager must define.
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
    /// Registered under the name GSDInterfaceSubmoduleItemXmlReader as the
    /// IGSDInterfaceSubmoduleItemXmlReader service. Apart from the reader fields and the static
    /// logger it keeps no state, so each ToView call depends only on its arguments.
    /// </summary>
    [AppService(Name = "GSDInterfaceSubmoduleItemXmlReader", Type = typeof(IGSDInterfaceSubmoduleItemXmlReader))]
    public class GSDInterfaceSubmoduleItemXmlReaderImpl : IGSDInterfaceSubmoduleItemXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only when an item has a gsd:General child. It is never assigned in this class, so
        /// if it is still null at that point ToView throws NullReferenceException.
        /// </summary>
        [AppResource("GSDInterfaceSubmoduleGeneralXmlReader")]
        public IGSDInterfaceSubmoduleGeneralXmlReader GeneralXmlReader;

        /// <summary>
        /// Receives the first gsd:RecordDataList child. Like every reader field here, it must be
        /// set before such a child is met.
        /// </summary>
        [AppResource("GSDRecordDataListXmlReader")]
        public IGSDRecordDataListXmlReader RecordDataListXmlReader;

        /// <summary>
        /// Matches the name GSDRTClass3PropertiesXmlReaderImpl registers under. That reader always
        /// returns a new JObject, so with it an RT_Class3Properties child always adds a key.
        /// </summary>
        [AppResource("GSDRTClass3PropertiesXmlReader")]
        public IGSDRTClass3PropertiesXmlReader RTClass3PropertiesXmlReader;

        /// <summary>
        /// Matches the name GSDSynchronisationModeXmlReaderImpl registers under. That reader also
        /// always returns a JObject, never null.
        /// </summary>
        [AppResource("GSDSynchronisationModeXmlReader")]
        public IGSDSynchronisationModeXmlReader SynchronisationModeXmlReader;

        /// <summary>
        /// Matches the name GSDTimeSynchronisationXmlReaderImpl registers under. That reader can
        /// return null.
        /// </summary>
        [AppResource("GSDTimeSynchronisationXmlReader")]
        public IGSDTimeSynchronisationXmlReader TimeSynchronisationXmlReader;

        /// <summary>
        /// Matches the name GSDReportingSystemXmlReaderImpl registers under. Like the time reader,
        /// it gives null for an element with no inner content.
        /// </summary>
        [AppResource("GSDReportingSystemXmlReader")]
        public IGSDReportingSystemXmlReader ReportingSystemXmlReader;

        [AppResource("GSDApplicationRelationsXmlReader")]
        public IGSDApplicationRelationsXmlReader ApplicationRelationsXmlReader;

        /// <summary>
        /// Matches the name GSDMediaRedundancyXmlReaderImpl registers under. That reader always
        /// returns a JObject and reads a nested Interconnection itself.
        /// </summary>
        [AppResource("GSDMediaRedundancyXmlReader")]
        public IGSDMediaRedundancyXmlReader MediaRedundancyXmlReader;

        /// <summary>
        /// Returns null, never an empty JArray, when the list is null, has no nodes, or yields no
        /// views, so callers must test for null. Example: three item nodes give a three-element
        /// array in document order.
        /// </summary>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将接口子模块项节点列表转化为接口子模块项视图列表...");

            JArray itemViewList = null;

            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                itemViewList = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    // Each node goes through the single-node overload. Exceptions from it or from
                    // a child reader are not caught, so one bad item aborts the whole list.
                    JToken itemView = ToView(itemNode, namespaceManager);
                    if (itemView != null)
                    {
                        itemViewList.Add(itemView);
                    }
                }
            }

            log.Debug("转化完成");

            if (itemViewList != null && itemViewList.Count > 0)
            {
                return itemViewList;
            }

            return null;
        }

        /// <summary>
        /// Always returns a new JObject. Every attribute key below is written even when the
        /// attribute is missing, while child-element keys appear only when the child exists and its
        /// reader returns non-null.
        /// </summary>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将接口子模块项节点转化为接口子模块项视图...");

            // JObject keeps insertion order, so the key order of the output follows the order of
            // the assignments below.
            JToken itemView = new JObject();

            string? idValue = null;
            // Attributes is null for non-element nodes, so passing a text or comment node throws
            // here. The indexer matches the exact qualified name, case-sensitively, and gives null
            // when the attribute is absent.
            XmlAttribute? idAttribute = itemNode.Attributes["ID"];
            if (idAttribute != null)
            {
                idValue = idAttribute.Value;
            }
            // A missing ID still writes the GSDId key, holding a null value, so consumers can rely
            // on the key existing.
            itemView["GSDId"] = idValue;

            string? subModuleIdentNumberValue = null;
            XmlAttribute? subModuleIdentNumberAttribute = itemNode.Attributes["SubmoduleIdentNumber"];
            if (subModuleIdentNumberAttribute != null)
            {
                subModuleIdentNumberValue = subModuleIdentNumberAttribute.Value;
            }
            itemView["SubModuleIdentNumber"] = subModuleIdentNumberValue;

            string? textIdValue = null;
            XmlAttribute? textIdAttribute = itemNode.Attributes["TextId"];
            if (textIdAttribute != null)
            {
                textIdValue = textIdAttribute.Value;
            }
            itemView["TextId"] = textIdValue;

            // A missing SubslotNumber falls back to the string "32768". Whether read or defaulted,
            // the value stays a string and is not checked to be numeric.
            string subSlotNumberValue = "32768"; // 默认值
            XmlAttribute? subSlotNumberAttribute = itemNode.Attributes["SubslotNumber"];
            if (subSlotNumberAttribute != null)
            {
                subSlotNumberValue = subSlotNumberAttribute.Value;
            }
            itemView["SubSlotNumber"] = subSlotNumberValue;

            // Only a missing attribute takes the Class1 default. An attribute that is present but
            // empty stores an empty string.
            string supportedRTClassValue = "Class1"; // 默认值
            XmlAttribute? supportedRTClassAttribute = itemNode.Attributes["SupportedRT_Class"];
            if (supportedRTClassAttribute != null)
            {
                supportedRTClassValue = supportedRTClassAttribute.Value;
            }
            itemView["SupportedRTClass"] = supportedRTClassValue;

            // Stored separately from SupportedRTClass with no default, so both keys appear side by
            // side and either one may be the only one set.
            string? supportedRTClassesValue = null;
            XmlAttribute? supportedRTClassesAttribute = itemNode.Attributes["SupportedRT_Classes"];
            if (supportedRTClassesAttribute != null)
            {
                supportedRTClassesValue = supportedRTClassesAttribute.Value;
            }
            itemView["SupportedRTClasses"] = supportedRTClassesValue;

            bool isochroneModeSupportedValue = false; // 默认值
            XmlAttribute? isochroneModeSupportedAttribute = itemNode.Attributes["IsochroneModeSupported"];
            if (isochroneModeSupportedAttribute != null)
            {
                string? isochroneModeSupported = isochroneModeSupportedAttribute.Value;
                // Only the exact lowercase text true yields true; True, TRUE, 1 or an empty value
                // give false, the same as a missing attribute. Every flag below follows this rule.
                isochroneModeSupportedValue = isochroneModeSupported == "true";
            }
            itemView["IsochroneModeSupported"] = isochroneModeSupportedValue;

            string? isochroneModeInRTClassesValue = null;
            XmlAttribute? isochroneModeInRTClassesAttribute = itemNode.Attributes["IsochroneModeInRT_Classes"];
            if (isochroneModeInRTClassesAttribute != null)
            {
                isochroneModeInRTClassesValue = isochroneModeInRTClassesAttribute.Value;
            }
            itemView["IsochroneModeInRTClasses"] = isochroneModeInRTClassesValue;

            string? supportedProtocolsValue = null;
            XmlAttribute? supportedProtocolsAttribute = itemNode.Attributes["SupportedProtocols"];
            if (supportedProtocolsAttribute != null)
            {
                supportedProtocolsValue = supportedProtocolsAttribute.Value;
            }
            itemView["SupportedProtocols"] = supportedProtocolsValue;

            bool networkComponentDiagnosisSupportedValue = false; // 默认值
            XmlAttribute? networkComponentDiagnosisSupportedAttribute = itemNode.Attributes["NetworkComponentDiagnosisSupported"];
            if (networkComponentDiagnosisSupportedAttribute != null)
            {
                string? networkComponentDiagnosisSupported = networkComponentDiagnosisSupportedAttribute.Value;
                networkComponentDiagnosisSupportedValue = networkComponentDiagnosisSupported == "true";
            }
            itemView["NetworkComponentDiagnosisSupported"] = networkComponentDiagnosisSupportedValue;

            bool dcpHelloSupportedValue = false; // 默认值
            XmlAttribute? dcpHelloSupportedAttribute = itemNode.Attributes["DCP_HelloSupported"];
            if (dcpHelloSupportedAttribute != null)
            {
                string? dcpHelloSupported = dcpHelloSupportedAttribute.Value;
                dcpHelloSupportedValue = dcpHelloSupported == "true";
            }
            itemView["DCPHelloSupported"] = dcpHelloSupportedValue;

            bool ptpBoundarySupportedValue = false; // 默认值
            XmlAttribute? ptpBoundarySupportedAttribute = itemNode.Attributes["PTP_BoundarySupported"];
            if (ptpBoundarySupportedAttribute != null)
            {
                string? ptpBoundarySupported = ptpBoundarySupportedAttribute.Value;
                ptpBoundarySupportedValue = ptpBoundarySupported == "true";
            }
            itemView["PTPBoundarySupported"] = ptpBoundarySupportedValue;

            bool dcpBoundarySupportedValue = false; // 默认值
            XmlAttribute? dcpBoundarySupportedAttribute = itemNode.Attributes["DCP_BoundarySupported"];
            if (dcpBoundarySupportedAttribute != null)
            {
                string? dcpBoundarySupported = dcpBoundarySupportedAttribute.Value;
                dcpBoundarySupportedValue = dcpBoundarySupported == "true";
            }
            itemView["DCPBoundarySupported"] = dcpBoundarySupportedValue;

            bool multicastBoundarySupportedValue = false; // 默认值
            XmlAttribute? multicastBoundarySupportedAttribute = itemNode.Attributes["MulticastBoundarySupported"];
            if (multicastBoundarySupportedAttribute != null)
            {
                string? multicastBoundarySupported = multicastBoundarySupportedAttribute.Value;
                multicastBoundarySupportedValue = multicastBoundarySupported == "true";
            }
            itemView["MulticastBoundarySupported"] = multicastBoundarySupportedValue;

            bool parameterizationDisallowedValue = false; // 默认值
            XmlAttribute? parameterizationDisallowedAttribute = itemNode.Attributes["ParameterizationDisallowed"];
            if (parameterizationDisallowedAttribute != null)
            {
                string? parameterizationDisallowed = parameterizationDisallowedAttribute.Value;
                parameterizationDisallowedValue = parameterizationDisallowed == "true";
            }
            itemView["ParameterizationDisallowed"] = parameterizationDisallowedValue;

            bool delayMeasurementSupportedValue = false; // 默认值
            XmlAttribute? delayMeasurementSupportedAttribute = itemNode.Attributes["DelayMeasurementSupported"];
            if (delayMeasurementSupportedAttribute != null)
            {
                string? delayMeasurementSupported = delayMeasurementSupportedAttribute.Value;
                delayMeasurementSupportedValue = delayMeasurementSupported == "true";
            }
            itemView["DelayMeasurementSupported"] = delayMeasurementSupportedValue;

            // Copied as one raw string without any splitting or parsing.
            string? writeableIMRecordsValue = null;
            XmlAttribute? writeableIMRecordsAttribute = itemNode.Attributes["Writeable_IM_Records"];
            if (writeableIMRecordsAttribute != null)
            {
                writeableIMRecordsValue = writeableIMRecordsAttribute.Value;
            }
            itemView["WriteableIMRecords"] = writeableIMRecordsValue;

            bool im5SupportedValue = false; // 默认值
            XmlAttribute? im5SupportedAttribute = itemNode.Attributes["IM5_Supported"];
            if (im5SupportedAttribute != null)
            {
                string? im5Supported = im5SupportedAttribute.Value;
                im5SupportedValue = im5Supported == "true";
            }
            itemView["IM5Supported"] = im5SupportedValue;

            // This default and MinNRT_Gap's are stored as strings. The RT_Class3 reader, by
            // contrast, parses three of its attributes to ints, so consumers see mixed JSON types
            // for numeric-looking values.
            string maxFrameStartTimeValue = "1600"; // 默认值
            XmlAttribute? maxFrameStartTimeAttribute = itemNode.Attributes["MaxFrameStartTime"];
            if (maxFrameStartTimeAttribute != null)
            {
                maxFrameStartTimeValue = maxFrameStartTimeAttribute.Value;
            }
            itemView["MaxFrameStartTime"] = maxFrameStartTimeValue;

            string minNRTGapValue = "960"; // 默认值
            XmlAttribute? minNRTGapAttribute = itemNode.Attributes["MinNRT_Gap"];
            if (minNRTGapAttribute != null)
            {
                minNRTGapValue = minNRTGapAttribute.Value;
            }
            itemView["MinNRTGap"] = minNRTGapValue;

            bool pdevCombinedObjectSupportedValue = false; // 默认值
            XmlAttribute? pdevCombinedObjectSupportedAttribute = itemNode.Attributes["PDEVCombinedObjectSupported"];
            if (pdevCombinedObjectSupportedAttribute != null)
            {
                string? pdevCombinedObjectSupported = pdevCombinedObjectSupportedAttribute.Value;
                pdevCombinedObjectSupportedValue = pdevCombinedObjectSupported == "true";
            }
            itemView["PDEVCombinedObjectSupported"] = pdevCombinedObjectSupportedValue;

            bool usesStaticARPCacheEntriesValue = false; // 默认值
            XmlAttribute? usesStaticARPCacheEntriesAttribute = itemNode.Attributes["UsesStaticARP_CacheEntries"];
            if (usesStaticARPCacheEntriesAttribute != null)
            {
                string? usesStaticARPCacheEntries = usesStaticARPCacheEntriesAttribute.Value;
                usesStaticARPCacheEntriesValue = usesStaticARPCacheEntries == "true";
            }
            itemView["UsesStaticARPCacheEntries"] = usesStaticARPCacheEntriesValue;
            
            // SelectSingleNode takes only the first gsd:General child and ignores any others. The
            // gsd prefix must be defined in namespaceManager, otherwise an XPathException is
            // thrown.
            XmlNode? generalNode = itemNode.SelectSingleNode("gsd:General", namespaceManager);
            if (generalNode != null)
            {
                JToken? general = GeneralXmlReader.ToView(generalNode, namespaceManager);
                // Only a non-null result is stored, so the key is absent, not null, when nothing
                // was produced.
                if (general != null)
                {
                    itemView["General"] = general;
                }
            }

            // Every child below follows the same pattern in this fixed order: first match only,
            // with its key written after all attribute keys.
            XmlNode? recordDataListNode = itemNode.SelectSingleNode("gsd:RecordDataList", namespaceManager);
            if (recordDataListNode != null)
            {
                JToken? recordDataList = RecordDataListXmlReader.ToView(recordDataListNode, namespaceManager);
                if (recordDataList != null)
                {
                    itemView["RecordDataList"] = recordDataList;
                }
            }

            XmlNode? rtClass3PropertiesNode = itemNode.SelectSingleNode("gsd:RT_Class3Properties", namespaceManager);
            if (rtClass3PropertiesNode != null)
            {
                JToken? rtClass3Properties = RTClass3PropertiesXmlReader.ToView(rtClass3PropertiesNode, namespaceManager);
                if (rtClass3Properties != null)
                {
                    itemView["RTClass3Properties"] = rtClass3Properties;
                }
            }

            XmlNode? synchronisationModeNode = itemNode.SelectSingleNode("gsd:SynchronisationMode", namespaceManager);
            if (synchronisationModeNode != null)
            {
                JToken? synchronisationMode = SynchronisationModeXmlReader.ToView(synchronisationModeNode, namespaceManager);
                if (synchronisationMode != null)
                {
                    itemView["SynchronisationMode"] = synchronisationMode;
                }
            }

            XmlNode? timeSynchronisationNode = itemNode.SelectSingleNode("gsd:TimeSynchronisation", namespaceManager);
            if (timeSynchronisationNode != null)
            {
                JToken? timeSynchronisation = TimeSynchronisationXmlReader.ToView(timeSynchronisationNode, namespaceManager);
                // Null when the element has no inner markup, so an empty or self-closing
                // TimeSynchronisation leaves no key.
                if (timeSynchronisation != null)
                {
                    itemView["TimeSynchronisation"] = timeSynchronisation;
                }
            }

            XmlNode? reportingSystemNode = itemNode.SelectSingleNode("gsd:ReportingSystem", namespaceManager);
            if (reportingSystemNode != null)
            {
                JToken? reportingSystem = ReportingSystemXmlReader.ToView(reportingSystemNode, namespaceManager);
                if (reportingSystem != null)
                {
                    itemView["ReportingSystem"] = reportingSystem;
                }
            }

            XmlNode? applicationRelationsNode = itemNode.SelectSingleNode("gsd:ApplicationRelations", namespaceManager);
            if (applicationRelationsNode != null)
            {
                JToken? applicationRelations = ApplicationRelationsXmlReader.ToView(applicationRelationsNode, namespaceManager);
                if (applicationRelations != null)
                {
                    itemView["ApplicationRelations"] = applicationRelations;
                }
            }

            // The media redundancy reader goes on to read a nested gsd:Interconnection, so this
            // one call can reach two levels down.
            XmlNode? mediaRedundancyNode = itemNode.SelectSingleNode("gsd:MediaRedundancy", namespaceManager);
            if (mediaRedundancyNode != null)
            {
                JToken? mediaRedundancy = MediaRedundancyXmlReader.ToView(mediaRedundancyNode, namespaceManager);
                if (mediaRedundancy != null)
                {
                    itemView["MediaRedundancy"] = mediaRedundancy;
                }
            }

            log.Debug("转化完成");

            // Returned even when no attribute or child was present, as an object of nulls, false
            // flags and string defaults.
            return itemView;
        }

    }
}
