/*
 * Converts an RT_Class3Properties XML element into a JSON object with one fixed key per attribute.
 * MaxBridgeDelay, MaxBridgeDelayFFW and MaxDFP_Frames are parsed to JSON integers with 0 as
 * fallback. Flag attributes become booleans, and all others are copied as strings, some with a
 * fixed default when missing. Nothing is read from child elements, and the method never returns
 * null.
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
    /// Registered as GSDRTClass3PropertiesXmlReader, the name
    /// GSDInterfaceSubmoduleItemXmlReaderImpl asks for in its RTClass3PropertiesXmlReader field.
    /// </summary>
    [AppService(Name = "GSDRTClass3PropertiesXmlReader", Type = typeof(IGSDRTClass3PropertiesXmlReader))]
    public class GSDRTClass3PropertiesXmlReaderImpl : IGSDRTClass3PropertiesXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Reads only attributes of propertiesNode. A non-element node throws
        /// NullReferenceException because its Attributes is null.
        /// </summary>
        public JToken ToView(XmlNode propertiesNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将DT类型3属性节点转化为DT类型3属性视图...");

            JToken propertiesView = new JObject();

            // A missing StartupMode gives Legacy; a value that is present but empty stays empty.
            string startupModeValue = "Legacy"; // 默认值
            XmlAttribute? startupModeAttribute = propertiesNode.Attributes["StartupMode"];
            if (startupModeAttribute != null)
            {
                startupModeValue = startupModeAttribute.Value;
            }
            propertiesView["StartupMode"] = startupModeValue;

            string? forwardingModeValue = null;
            XmlAttribute? forwardingModeAttribute = propertiesNode.Attributes["ForwardingMode"];
            if (forwardingModeAttribute != null)
            {
                forwardingModeValue = forwardingModeAttribute.Value;
            }
            propertiesView["ForwardingMode"] = forwardingModeValue;

            // Starts at 0, which is also what a missing, empty or unparsable attribute leaves, so
            // 0 in the output cannot be told apart from a real 0.
            int maxBridgeDelayValue = 0;
            XmlAttribute? maxBridgeDelayAttribute = propertiesNode.Attributes["MaxBridgeDelay"];
            if (maxBridgeDelayAttribute != null)
            {
                string? maxBridgeDelay = maxBridgeDelayAttribute.Value;
                // Empty text skips parsing without logging; only non-empty text that fails to
                // parse is logged.
                if (!string.IsNullOrEmpty(maxBridgeDelay))
                {
                    try
                    {
                        // int.Parse uses the current culture and allows surrounding whitespace, so
                        // 384 or " 384 " give 384. By contrast, 3.5 or abc throw FormatException,
                        // and 3000000000 throws OverflowException.
                        maxBridgeDelayValue = int.Parse(maxBridgeDelay);
                    }
                    catch (Exception e)
                    {
                        // Every parsing exception is caught and logged and the value stays 0, so
                        // one bad attribute never stops the conversion.
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            // Written as a JSON integer, unlike MaxDFPFeed and the string defaults below, so
            // consumers get mixed types for numeric-looking values.
            propertiesView["MaxBridgeDelay"] = maxBridgeDelayValue;

            int maxBridgeDelayFFWValue = 0;
            XmlAttribute? maxBridgeDelayFFWAttribute = propertiesNode.Attributes["MaxBridgeDelayFFW"];
            if (maxBridgeDelayFFWAttribute != null)
            {
                string? maxBridgeDelayFFW = maxBridgeDelayFFWAttribute.Value;
                if (!string.IsNullOrEmpty(maxBridgeDelayFFW))
                {
                    try
                    {
                        // Same parse-and-fallback rule as MaxBridgeDelay: MaxBridgeDelayFFW="abc"
                        // logs an error and stores 0.
                        maxBridgeDelayFFWValue = int.Parse(maxBridgeDelayFFW);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            propertiesView["MaxBridgeDelayFFW"] = maxBridgeDelayFFWValue;

            // Kept as a raw string with no default, even though the neighbouring MaxDFP_Frames is
            // parsed.
            string? maxDFPFeedValue = null;
            XmlAttribute? maxDFPFeedAttribute = propertiesNode.Attributes["MaxDFP_Feed"];
            if (maxDFPFeedAttribute != null)
            {
                maxDFPFeedValue = maxDFPFeedAttribute.Value;
            }
            propertiesView["MaxDFPFeed"] = maxDFPFeedValue;

            // Follows the integer rule: "12" stores 12, and a missing attribute stores 0 without
            // any log.
            int maxDFPFramesValue = 0;
            XmlAttribute? dfpFramesAttribute = propertiesNode.Attributes["MaxDFP_Frames"];
            if (dfpFramesAttribute != null)
            {
                string? dfpFrames = dfpFramesAttribute.Value;
                if (!string.IsNullOrEmpty(dfpFrames))
                {
                    try
                    {
                        maxDFPFramesValue = int.Parse(dfpFrames);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            propertiesView["MaxDFPFrames"] = maxDFPFramesValue;

            bool alignDFPSubframesValue = false; // 默认值
            XmlAttribute? alignDFPSubframesAttribute = propertiesNode.Attributes["AlignDFP_Subframes"];
            if (alignDFPSubframesAttribute != null)
            {
                string? alignDFPSubframes = alignDFPSubframesAttribute.Value;
                // Only exact lowercase true sets the flag; True or 1 read as false, and the same
                // holds for the two flags below.
                alignDFPSubframesValue = alignDFPSubframes == "true";
            }
            propertiesView["AlignDFPSubframes"] = alignDFPSubframesValue;

            bool dfpOutboundTruncationSupportValue = false; // 默认值
            XmlAttribute? dfpOutboundTruncationSupportAttribute = propertiesNode.Attributes["DFP_OutboundTruncationSupported"];
            if (dfpOutboundTruncationSupportAttribute != null)
            {
                string? dfpOutboundTruncationSupport = dfpOutboundTruncationSupportAttribute.Value;
                dfpOutboundTruncationSupportValue = dfpOutboundTruncationSupport == "true";
            }
            propertiesView["DFPOutboundTruncationSupported"] = dfpOutboundTruncationSupportValue;

            bool dfpRedundantPathSupportValue = false; // 默认值
            XmlAttribute? dfpRedundantPathSupportAttribute = propertiesNode.Attributes["DFP_RedundantPathLayoutSupported"];
            if (dfpRedundantPathSupportAttribute != null)
            {
                string? dfpRedundantPathSupport = dfpRedundantPathSupportAttribute.Value;
                dfpRedundantPathSupportValue = dfpRedundantPathSupport == "true";
            }
            propertiesView["DFPRedundantPathLayoutSupported"] = dfpRedundantPathSupportValue;

            // No default: stored as the raw string, or null when missing.
            string? maxNumberIRFrameDataValue = null;
            XmlAttribute? maxNumberIRFrameDataAttribute = propertiesNode.Attributes["MaxNumberIR_FrameData"];
            if (maxNumberIRFrameDataAttribute != null)
            {
                maxNumberIRFrameDataValue = maxNumberIRFrameDataAttribute.Value;
            }
            propertiesView["MaxNumberIRFrameData"] = maxNumberIRFrameDataValue;

            // From here on, most missing attributes take fixed string defaults, such as "1024"
            // here. Present values, even empty ones, are copied without any check that they are
            // numeric.
            string maxRangeIRFrameIDValue = "1024"; // 默认值
            XmlAttribute? maxRangeIRFrameIDAttribute = propertiesNode.Attributes["MaxRangeIR_FrameID"];
            if (maxRangeIRFrameIDAttribute != null)
            {
                maxRangeIRFrameIDValue = maxRangeIRFrameIDAttribute.Value;
            }
            propertiesView["MaxRangeIRFrameID"] = maxRangeIRFrameIDValue;

            string? fragmentationTypeValue = null;
            XmlAttribute? fragmentationTypeAttribute = propertiesNode.Attributes["FragmentationType"];
            if (fragmentationTypeAttribute != null)
            {
                fragmentationTypeValue = fragmentationTypeAttribute.Value;
            }
            propertiesView["FragmentationType"] = fragmentationTypeValue;

            // The default "3875" stays a string and is not compared with MinFSO or the other time
            // values.
            string maxRedPeriodLengthValue = "3875"; // 默认值
            XmlAttribute? maxRedPeriodLengthAttribute = propertiesNode.Attributes["MaxRedPeriodLength"];
            if (maxRedPeriodLengthAttribute != null)
            {
                maxRedPeriodLengthValue = maxRedPeriodLengthAttribute.Value;
            }
            propertiesView["MaxRedPeriodLength"] = maxRedPeriodLengthValue;

            string minFSOValue = "5000"; // 默认值
            XmlAttribute? minFSOAttribute = propertiesNode.Attributes["MinFSO"];
            if (minFSOAttribute != null)
            {
                minFSOValue = minFSOAttribute.Value;
            }
            propertiesView["MinFSO"] = minFSOValue;

            string minRTC3GapValue = "1120"; // 默认值
            XmlAttribute? minRTC3GapAttribute = propertiesNode.Attributes["MinRTC3_Gap"];
            if (minRTC3GapAttribute != null)
            {
                minRTC3GapValue = minRTC3GapAttribute.Value;
            }
            propertiesView["MinRTC3Gap"] = minRTC3GapValue;

            string minYellowTimeValue = "9600"; // 默认值
            XmlAttribute? minYellowTimeAttribute = propertiesNode.Attributes["MinYellowTime"];
            if (minYellowTimeAttribute != null)
            {
                minYellowTimeValue = minYellowTimeAttribute.Value;
            }
            propertiesView["MinYellowTime"] = minYellowTimeValue;

            string yellowSafetyMarginValue = "160"; // 默认值
            XmlAttribute? yellowSafetyMarginAttribute = propertiesNode.Attributes["YellowSafetyMargin"];
            if (yellowSafetyMarginAttribute != null)
            {
                yellowSafetyMarginValue = yellowSafetyMarginAttribute.Value;
            }
            propertiesView["YellowSafetyMargin"] = yellowSafetyMarginValue;

            // No default: the key holds null when MaxRetentionTime is missing.
            string? maxRetentionTimeValue = null;
            XmlAttribute? maxRetentionTimeAttribute = propertiesNode.Attributes["MaxRetentionTime"];
            if (maxRetentionTimeAttribute != null)
            {
                maxRetentionTimeValue = maxRetentionTimeAttribute.Value;
            }
            propertiesView["MaxRetentionTime"] = maxRetentionTimeValue;

            log.Debug("转化完成");

            // Always a fully populated JObject, whatever attributes were present.
            return propertiesView;
        }
    }
}
