/*
 * Builds a JSON view of a GSD system redundancy element from its attributes alone. Three flags
 * become booleans and NumberOfAR_Sets defaults to "1". The device type, switch-over time, MinRDHT
 * and the two backup delay values are copied as strings. Several output keys drop the underscores
 * of their source attributes, so PrimaryAR_OnBothNAPsSupported is written as
 * PrimaryAROnBothNAPsSupported.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD系统冗余XML读取器
    /// </summary>
    [AppService(Name = "GSDSystemRedundancyXmlReader", Type = typeof(IGSDSystemRedundancyXmlReader))]
    public class GSDSystemRedundancyXmlReaderImpl : IGSDSystemRedundancyXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将系统冗余节点转化为系统冗余视图
        /// </summary>
        /// <param name="redundancyNode">系统冗余节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>系统冗余视图</returns>
        public JToken ToView(XmlNode redundancyNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将系统冗余节点转化为系统冗余视图...");
            // The node must be an element, since every value comes from its Attributes collection,
            // which is null for other node types.
            JToken redundancy = new JObject();
            // DeviceType
            string deviceType = null;
            XmlAttribute typeAttr = redundancyNode.Attributes["DeviceType"];
            if (typeAttr != null) {
                deviceType = typeAttr.Value;
            }
            redundancy["DeviceType"] = deviceType;
            // MaxSwitchOverTime
            string maxTime = null;
            // MaxSwitchOverTime is copied as text without parsing; any range check is left to
            // consumers.
            XmlAttribute timeAttr = redundancyNode.Attributes["MaxSwitchOverTime"];
            if (timeAttr != null) {
                maxTime = timeAttr.Value;
            }
            redundancy["MaxSwitchOverTime"] = maxTime;
            // PrimaryAROnBothNAPsSupported
            bool bothNAPs = false;
            XmlAttribute bothAttr = redundancyNode.Attributes["PrimaryAR_OnBothNAPsSupported"];
            if(bothAttr != null) {
                string bothText = bothAttr.Value;
                // The flag is true only for the exact, case-sensitive text "true": "True", "1", an
                // empty value and a missing attribute all give false.
                bothNAPs = (bothText == "true");
            }
            redundancy["PrimaryAROnBothNAPsSupported"] = bothNAPs;
            // RTInputOnBackupARSupported
            bool rtOnBak = false;
            XmlAttribute rtAttr = redundancyNode.Attributes["RT_InputOnBackupAR_Supported"];
            if(rtAttr != null) {
                string rtText = rtAttr.Value;
                rtOnBak = (rtText == "true");
            }
            redundancy["RTInputOnBackupARSupported"] = rtOnBak;
            // NumberOfARSets
            string setsNum = "1";
            // A missing NumberOfAR_Sets yields "1", but a present attribute is copied as is, even
            // when empty; the value stays a string.
            XmlAttribute setsAttr = redundancyNode.Attributes["NumberOfAR_Sets"];
            if(setsAttr != null) {
                setsNum = setsAttr.Value;
            }
            redundancy["NumberOfARSets"] = setsNum;
            // MinRDHT
            string minRDHT = null;
            XmlAttribute rdhtAttr = redundancyNode.Attributes["MinRDHT"];
            if(rdhtAttr != null) {
                minRDHT = rdhtAttr.Value;
            }
            redundancy["MinRDHT"] = minRDHT;
            // DataInvalidOnBackupARSupported
            bool invalidOnBak = false;
            XmlAttribute invalidAttr = redundancyNode.Attributes["DataInvalidOnBackupAR_Supported"];
            if(invalidAttr != null) {
                string invalidText = invalidAttr.Value;
                // Same exact-match rule as the other flags: only "true" gives true.
                invalidOnBak = (invalidText == "true");
            }
            redundancy["DataInvalidOnBackupARSupported"] = invalidOnBak;
            // S2MaxInputOnBackupDelay
            string s2InDelay = null;
            XmlAttribute s2Attr = redundancyNode.Attributes["S2MaxInputOnBackupDelay"];
            if(s2Attr != null) {
                s2InDelay = s2Attr.Value;
            }
            // The S2 and R2 delays are copied as raw strings and written as JSON null when absent.
            redundancy["S2MaxInputOnBackupDelay"] = s2InDelay;
            // R2MaxInputOnBackupDelay
            string r2InDelay = null;
            XmlAttribute r2Attr = redundancyNode.Attributes["R2MaxInputOnBackupDelay"];
            if(r2Attr != null) {
                r2InDelay = r2Attr.Value;
            }
            redundancy["R2MaxInputOnBackupDelay"] = r2InDelay;
            log.Debug("转化完成");
            return redundancy;
        }
    }
}
