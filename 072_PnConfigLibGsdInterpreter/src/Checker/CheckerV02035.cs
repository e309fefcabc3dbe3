/*
 * CheckerV02035 extends the V2.34 checker with the GSDML V2.35 rules. It registers checks
 * 0x00035001–0x00035003 and accepts "HighAvailability" as an ApplicationClass token. It also
 * overrides several inherited checks, whose new findings apply only when the DAP's PNIO_Version is
 * 2.35 or higher. Most overrides run the base rule first and then add their own findings. All
 * findings go to Store.CreateAndAnnounceReport with the element's line info and XPath. The new
 * checks walk Gsd with Help.RemoveXElementsUnderEmbedded applied and share DapToPortDictionary,
 * Nsmgr and Store with the base classes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using PnConfigLib.Gsd.Common.Gsd;
using PnConfigLib.Gsd.Interpreter.Report;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    internal class CheckerV02035 : CheckerV02034
    {
        #region <Functions>
        public override string GetSchemaFileName()
        {
            return "gsdml-deviceprofile-v2.35.xsd";
        }

        protected override bool RegisterChecks()
        {
            // The base registration runs first, so the list already holds the checks of earlier
            // versions before this version's three ids are appended.
            bool result = base.RegisterChecks();

            if (Checks == null)
                Checks = new List<string>();

            Checks.Add("0x00035001");
            Checks.Add("0x00035002");
            Checks.Add("0x00035003");

            return result;
        }

        protected override bool DeregisterObsoleteChecks()
        {
            bool result = base.DeregisterObsoleteChecks();

            try
            {
            }
            catch (NotSupportedException)
            {
                result = false;
            }
            return result;
        }

        public CheckerV02035()
        {
            SetSupportedGsdmlVersion("V2.35");
        }

        protected override void DefineElementDescriptions()
        {
            base.DefineElementDescriptions();
        }

        protected override void DefineAttributeTokenDescriptions()
        {
            // The base call must come first because it fills the token list for ApplicationClass
            // that is extended here; adding "HighAvailability" makes that value a known token.
            base.DefineAttributeTokenDescriptions();

            IList<string> attributeTokens;
            attributeTokens = AttributeTokenDictionary["ApplicationClass"];
            attributeTokens.Add("HighAvailability");
        }

        /// <summary>
        /// Below PNIO_Version 2.35 the inherited rule applies unchanged. From 2.35 on, the base
        /// rule is not run, and any SystemRedundancy child of the DAP is reported as error
        /// 0x00030004_4. For example, 2.34 goes to the base, while 2.35 with a SystemRedundancy
        /// element gives one report.
        /// </summary>
        protected override void CheckPDEVCombinedObjectSupportedAgainstSystemRedundancy(XElement dap)
        {
            double pnioVersion = GetPnioVersion(Help.GetAttributeValueFromXElement(dap, "PNIO_Version"));

            if (pnioVersion < 2.35)
            {
                base.CheckPDEVCombinedObjectSupportedAgainstSystemRedundancy(dap);
            }
            else
            {
                XElement systemRedundancy = dap.Element(NamespaceGsdDef + "SystemRedundancy");

                if (systemRedundancy != null)
                {
                    string msg = Help.GetMessageString(@"M_0x00030004_4");
                    string dapXPath = Help.GetXPath(dap);
                    IXmlLineInfo lineInfo = dap;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, dapXPath, ReportCategories.TypeSpecific, "0x00030004_4");
                }
            }
        }

        /// <summary>
        /// Checks every Interconnection element in two steps. First, SupportedMRP_InterconnRole and
        /// MaxMRP_InterconnInstances must be given together. Second, when both are given, at least
        /// one interface submodule item of the owning DAP must have SupportsMRP_InterconnPortConfig
        /// set to true. Findings are reported only when Help.CheckSchemaVersion accepts the element
        /// for SupportedGsdmlVersion. The method always returns true.
        /// </summary>
        protected virtual bool CheckCN_0x00035001()
        {
            IEnumerable<XElement> interconnections = Gsd.Descendants(NamespaceGsdDef + "Interconnection");
            Help.RemoveXElementsUnderEmbedded(ref interconnections, Nsmgr, Gsd);

            foreach (XElement interconnection in interconnections)
            {
                string supportedMRP_InterconnRole = Help.GetAttributeValueFromXElement(interconnection, "SupportedMRP_InterconnRole");
                string maxMRP_InterconnInstances = Help.GetAttributeValueFromXElement(interconnection, "MaxMRP_InterconnInstances");

                // This is an exclusive-or on presence: exactly one of the two attributes is set.
                // Both present or both absent passes this test.
                if ((string.IsNullOrEmpty(supportedMRP_InterconnRole) && !string.IsNullOrEmpty(maxMRP_InterconnInstances))
                   || (!string.IsNullOrEmpty(supportedMRP_InterconnRole) && string.IsNullOrEmpty(maxMRP_InterconnInstances)))
                {
                    if (Help.CheckSchemaVersion(interconnection, SupportedGsdmlVersion))
                    {
                        string msg = Help.GetMessageString(@"M_0x00035001_1");
                        string xPath = Help.GetXPath(interconnection);
                        IXmlLineInfo lineInfo = interconnection;

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00035001_1");
                    }
                    // Skipping here keeps an element that already failed the pairing rule from
                    // also getting the 0x00035001_2 finding.
                    continue;
                }

                // Reaching this point means both attributes are absent or both are present; only
                // the second case goes on to the capability test.
                if (string.IsNullOrEmpty(supportedMRP_InterconnRole))
                {
                    continue;//Only check if attribue "SupportedMRP_InterconnRole" is available
                }

                // The DAP is taken as the fourth ancestor, so this relies on the fixed nesting
                // depth of Interconnection under its DAP.
                XElement dap = interconnection.Parent.Parent.Parent.Parent;
                IList<XElement> interfaceSubmoduleItems;
                bool currentDapIsMrp_Manager_Capable = false;

                // If the DAP has no entry in DapToPortDictionary, the flag stays false and the
                // minor error is reported.
                if (DapToPortDictionary.TryGetValue(dap, out interfaceSubmoduleItems))
                {
                    foreach (XElement interfaceSubmoduleItem in interfaceSubmoduleItems)
                    {
                        string isMrp_Manager_Capable = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "SupportsMRP_InterconnPortConfig");

                        // A missing attribute leaves the flag unchanged. A present one is parsed
                        // by XmlConvert.ToBoolean, which accepts only true, false, 1 or 0 and
                        // throws otherwise. The loop stops at the first item that is true.
                        if (!string.IsNullOrEmpty(isMrp_Manager_Capable))
                        {
                            currentDapIsMrp_Manager_Capable = XmlConvert.ToBoolean(isMrp_Manager_Capable);
                            if (currentDapIsMrp_Manager_Capable)
                            {
                                break;
                            }
                        }
                    }
                }

                if (!currentDapIsMrp_Manager_Capable)
                {
                    if (Help.CheckSchemaVersion(interconnection, SupportedGsdmlVersion))
                    {
                        string msg = Help.GetMessageString(@"M_0x00035001_2");
                        string xPath = Help.GetXPath(interconnection);
                        IXmlLineInfo lineInfo = interconnection;

                        // This case is reported as GsdrtMinorError, unlike the pairing fault
                        // above, which is GsdrtError.
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtMinorError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00035001_2");
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// For each ProcessAlarmReasonAddValue, checks three things. The DataItems must fit in 127
        /// bytes. The text of the parent's Name must refer only to DataItem ids that exist. Each
        /// format letter in that text must suit the referenced item's DataType. Results are
        /// reported as 0x00035002_1 to _4, and the method always returns true.
        /// </summary>
        protected virtual bool CheckCN_0x00035002()
        {
            //Prepare the relevant data for the invidual container DataItem sets
            IEnumerable<XElement> processAlarmReasonAddValues = Gsd.Descendants(NamespaceGsdDef + "ProcessAlarmReasonAddValue");
            Help.RemoveXElementsUnderEmbedded(ref processAlarmReasonAddValues, Nsmgr, Gsd);

            foreach (XElement processAlarmReasonAddValue in processAlarmReasonAddValues)
            {
                // ids and valueTypes are parallel lists: position i in both belongs to the same
                // DataItem, which is how the lookup further down finds the data type for an id.
                IList<byte> ids = new List<byte>();
                IList<string> valueTypes = new List<string>();
                uint dataItemsTotalDataLength = 0;

                IEnumerable<XElement> dataItems;

                dataItems = processAlarmReasonAddValue.Elements(NamespaceGsdDef + "DataItem");

                foreach (XElement dataItem in dataItems)
                {
                    string dataTypeDataItem = Help.GetAttributeValueFromXElement(dataItem, "DataType");
                    uint dataItemBitLength = Help.GetBitLengthFromDataItemType(dataTypeDataItem);

                    // Integer division drops any remainder, so 12 bits would count as 1 byte.
                    // Example: two items of 512 bits give 64 + 64 = 128 bytes, which exceeds 127
                    // and is reported.
                    dataItemsTotalDataLength += (dataItemBitLength / 8u); //Assuming that the GSDML itself is consisten, so that the lenght is a multiple of eight.

                    // The Id must parse as a byte (0–255); otherwise XmlConvert.ToByte throws and
                    // the whole check stops.
                    byte id = XmlConvert.ToByte(Help.GetAttributeValueFromXElement(dataItem, "Id"));
                    string valueType = Help.GetAttributeValueFromXElement(dataItem, "DataType");
                    ids.Add(id);
                    valueTypes.Add(valueType);
                }

                // The length test runs after all DataItems are summed, so one report per add-value
                // carries the total.
                if (dataItemsTotalDataLength > 127u)
                {
                    string msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString(@"M_0x00035002_1"), dataItemsTotalDataLength);
                    string xPath = Help.GetXPath(processAlarmReasonAddValue);
                    IXmlLineInfo lineInfo = processAlarmReasonAddValue;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00035002_1");
                }

                XElement processAlarmReasonElement = processAlarmReasonAddValue.Parent;
                XElement nameElement = processAlarmReasonElement.Element(NamespaceGsdDef + "Name");
                string textId = Help.GetAttributeValueFromXElement(nameElement, @"TextId");

                // Language elements are matched by local name only, so PrimaryLanguage and
                // Language are found whatever their namespace. The search runs again for every
                // add-value.
                IEnumerable<XElement> languageNodes = this.Gsd.Descendants().Where(x => ((x.Name.LocalName == "PrimaryLanguage") || (x.Name.LocalName == "Language")));

                Help.RemoveXElementsUnderEmbedded(ref languageNodes, Nsmgr, Gsd);

                // Each language is checked on its own, so the same faulty reference in two
                // languages produces two reports.
                foreach (XElement languageNode in languageNodes)
                {
                    //Check if there is a ExternalTextList-Item with the provided TextId
                    XElement textNode = Help.GetElementById(languageNode, "./gsddef:Text", "TextId", textId, Nsmgr);

                    if (textNode == null)
                    {
                        continue; //No text available for the species language
                    }

                    string textValue = Help.GetAttributeValueFromXElement(textNode, "Value");
                    int currentIndex = 0;

                    //Search for patterns "{index[:formatString]}" in texts
                    while (!(currentIndex == -1))
                    {
                        bool indexSpecifierIsMalformed = false;
                        string dataItemReferenceId = Help.FindIdInText(textValue, ref currentIndex, out indexSpecifierIsMalformed);

                        // A malformed specifier is reported, but the scan goes on with whatever id
                        // and position the call returned.
                        if (indexSpecifierIsMalformed == true)
                        {
                            string expected = @"{index[:formatString]}";
                            string msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString(@"M_0x00035002_4"), textValue, expected);
                            string xPath = Help.GetXPath(textNode.Attribute(@"Value"));
                            IXmlLineInfo lineInfo = textNode.Attribute(@"Value");

                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00035002_4");
                        }

                        // An id is evaluated only when one was found and the scan has not reached
                        // its end.
                        if (!string.IsNullOrEmpty(dataItemReferenceId) && !(currentIndex == -1))
                        {
                            // Only ids listed in this add-value's DataItems are valid references;
                            // an id that does not fit in a byte counts as invalid.
                            byte referenceId;
                            // TryParse rejects non-numeric ids and values above 255 without
                            // throwing. Example: "300" fails to parse, and "5" fails when no
                            // DataItem has Id 5. Both lead to a 0x00035002_2 report.
                            if (!byte.TryParse(dataItemReferenceId, NumberStyles.Integer, CultureInfo.InvariantCulture, out referenceId) || !ids.Contains(referenceId))
                            {
                                //In case of a wrong reference id no format-expression may follow, as we cannot tell about the data type an usage format wouldn't be consistent.
                                string msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString(@"M_0x00035002_2"), textId, dataItemReferenceId);
                                string xPath = Help.GetXPath(textNode.Attribute(@"Value"));
                                IXmlLineInfo lineInfo = textNode.Attribute(@"Value");

                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00035002_2");
                            }
                            else
                            {
                                // The character at currentIndex decides whether a format follows.
                                // Without a ':', the reference is valid and nothing more is
                                // checked.
                                if (textValue.Substring(currentIndex, 1) == ":")
                                {
                                    // The pre-increment steps past the ':', so usedFormat is the
                                    // single character after it. For "{2:d}", "d" is compared with
                                    // the DataType of the DataItem with Id 2.
                                    string usedFormat = textValue.Substring(++currentIndex, 1);
                                    // IndexOf returns the first match, so when two DataItems share
                                    // an id, the data type of the first one is used.
                                    int idx = ids.IndexOf(byte.Parse(dataItemReferenceId, CultureInfo.InvariantCulture));
                                    string expectedDataType = valueTypes[idx];

                                    if (!Help.DoesFormatAndDataTypeMatch(usedFormat, expectedDataType))
                                    {
                                        string msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString(@"M_0x00035002_3"), textId, dataItemReferenceId, usedFormat, expectedDataType);
                                        string xPath = Help.GetXPath(textNode.Attribute(@"Value"));
                                        IXmlLineInfo lineInfo = textNode.Attribute(@"Value");

                                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00035002_3");
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The base marketing rules run first. From PNIO_Version 2.35 on, a DAP that declares
        /// HighAvailability must also have a SystemRedundancy element; otherwise error
        /// 0x00020020_17 is reported at the DAP.
        /// </summary>
        protected override void CheckSystemRedundancyForMarketingRules(XElement dap, IList<string> applicationClasses)
        {
            double pnioVersion = GetPnioVersion(Help.GetAttributeValueFromXElement(dap, "PNIO_Version"));
            XElement systemRedundancy = dap.Element(NamespaceGsdDef + "SystemRedundancy");

            base.CheckSystemRedundancyForMarketingRules(dap, applicationClasses);

            if ((pnioVersion >= 2.35) && (applicationClasses.Contains(@"HighAvailability")) && (systemRedundancy == null))
            {
                string msg = Help.GetMessageString(@"M_0x00020020_17");
                string xPath = Help.GetXPath(dap);
                IXmlLineInfo lineInfo = dap;

                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00020020_17");
            }
        }

        /// <summary>
        /// In addition to the base rule, from PNIO_Version 2.35 on a HighAvailability application
        /// class is reported as error 0x00030004_5 at the DAP.
        /// </summary>
        protected override void CheckPDEVCombinedObjectSupportedAgainstApplicationClasses(XElement dap, IList<string> applicationClasses)
        {
            double pnioVersion = GetPnioVersion(Help.GetAttributeValueFromXElement(dap, "PNIO_Version"));

            base.CheckPDEVCombinedObjectSupportedAgainstApplicationClasses(dap, applicationClasses);

            if (pnioVersion >= 2.35)
            {
                if ((applicationClasses.Contains(@"HighAvailability")))
                {
                    string msg = Help.GetMessageString(@"M_0x00030004_5");
                    IXmlLineInfo lineInfo = dap;
                    string xPath = Help.GetXPath(dap);

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00030004_5");
                }
            }
        }

        /// <summary>
        /// Adds one rule after the base checks. From PNIO_Version 2.35 on, a HighAvailability DAP
        /// must give this interface submodule item a MediaRedundancy element when it has more than
        /// one interface submodule item. The count comes from DapToPortDictionary, so a DAP missing
        /// from it counts as 0 and is not reported.
        /// </summary>
        protected override void CheckMediaRedundancyForMarketingRules(XElement dap, XElement interfaceSubmoduleItem, IList<string> applicationClasses)
        {
            double pnioVersion = GetPnioVersion(Help.GetAttributeValueFromXElement(dap, "PNIO_Version"));
            XElement mediaRedundancy = interfaceSubmoduleItem.Element(NamespaceGsdDef + "MediaRedundancy");
            IList<XElement> interfaceSubmoduleItems;
            int numberOfInterfaceSubmoduleItems = 0;
            if (DapToPortDictionary.TryGetValue(dap, out interfaceSubmoduleItems)) numberOfInterfaceSubmoduleItems = interfaceSubmoduleItems.Count;

            base.CheckMediaRedundancyForMarketingRules(dap, interfaceSubmoduleItem, applicationClasses);

            if ((pnioVersion >= 2.35) && (mediaRedundancy == null) && (applicationClasses.Contains(@"HighAvailability")) && (numberOfInterfaceSubmoduleItems > 1))
            {
                string msg = Help.GetMessageString(@"M_0x00020020_18");
                string interfaceSubmoduleItemXPath = Help.GetXPath(interfaceSubmoduleItem);
                IXmlLineInfo interfaceSubmoduleLineInfo = interfaceSubmoduleItem;

                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, interfaceSubmoduleLineInfo.LineNumber, interfaceSubmoduleLineInfo.LinePosition, msg, interfaceSubmoduleItemXPath, ReportCategories.TypeSpecific, "0x00020020_18");
            }
        }

        /// <summary>
        /// For each CertificationInfo, its parent is taken as the DAP, and five independent rules
        /// are checked against the DAP's combined application classes, so one element can produce
        /// several reports. The rules are: HighAvailability needs PNIO_Version 2.35 or higher;
        /// ProcessAutomation and HighAvailability may not appear together; from 2.35 on,
        /// ProcessAutomation needs DeviceAccessSupported; ProcessAutomation or HighAvailability
        /// needs AdditionalForwardingRulesSupported; and HighAvailability needs CIR_Supported. The
        /// method always returns true.
        /// </summary>
        protected virtual bool CheckCN_0x00035003()
        {
            IEnumerable<XElement> certificationInfos = Gsd.Descendants(NamespaceGsdDef + "CertificationInfo");
            Help.RemoveXElementsUnderEmbedded(ref certificationInfos, Nsmgr, Gsd);

            foreach (XElement certificationInfo in certificationInfos)
            {
                XElement dap = certificationInfo.Parent;
                double pnioVersion = GetPnioVersion(Help.GetAttributeValueFromXElement(dap, "PNIO_Version"));
                IList<string> applicationClasses = GetCombinedApplicationClasses(dap);

                if (applicationClasses.Contains("HighAvailability") && (pnioVersion < 2.35))
                {
                    string msg = Help.GetMessageString(@"M_0x00035003_1");
                    string xPath = Help.GetXPath(certificationInfo);
                    IXmlLineInfo lineInfo = certificationInfo;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00035003_1");
                }

                if (applicationClasses.Contains("ProcessAutomation") && applicationClasses.Contains("HighAvailability"))
                {
                    string msg = Help.GetMessageString(@"M_0x00035003_2");
                    string xPath = Help.GetXPath(certificationInfo);
                    IXmlLineInfo lineInfo = certificationInfo;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00035003_2");
                }

                if ((pnioVersion >= 2.35) && (applicationClasses.Contains("ProcessAutomation")))
                {
                    string deviceAccessSupportedString = Help.GetAttributeValueFromXElement(dap, "DeviceAccessSupported");
                    bool deviceAccessSupported = false;

                    // A missing attribute counts as false, so a ProcessAutomation DAP that omits
                    // it is reported.
                    if (!String.IsNullOrEmpty(deviceAccessSupportedString))
                        deviceAccessSupported = XmlConvert.ToBoolean(deviceAccessSupportedString);

                    if (deviceAccessSupported == false)
                    {
                        string msg = Help.GetMessageString(@"M_0x00035003_3");
                        string xPath = Help.GetXPath(dap);
                        IXmlLineInfo lineInfo = dap;

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00035003_3");
                    }
                }

                if ((pnioVersion >= 2.35) && (applicationClasses.Contains("ProcessAutomation") || applicationClasses.Contains("HighAvailability")))
                {
                    IEnumerable<XElement> mediaRedundancyElements = dap.Descendants(NamespaceGsdDef + "MediaRedundancy");
                    // Only the first MediaRedundancy below the DAP in document order is consulted.
                    // If there is none, the value stays empty, counts as false, and error
                    // 0x00035003_4 is reported.
                    XElement mediaRedundancyElement = mediaRedundancyElements.ElementAtOrDefault(0);
                    bool additionalForwardingRulesSupported = false;
                    string additionalForwardingRulesSupportedValue = String.Empty;

                    if (mediaRedundancyElement != null)
                        additionalForwardingRulesSupportedValue = Help.GetAttributeValueFromXElement(mediaRedundancyElement, "AdditionalForwardingRulesSupported");

                    if (!String.IsNullOrEmpty(additionalForwardingRulesSupportedValue))
                        additionalForwardingRulesSupported = XmlConvert.ToBoolean(additionalForwardingRulesSupportedValue);

                    if (additionalForwardingRulesSupported == false)
                    {
                        string msg = Help.GetMessageString(@"M_0x00035003_4");
                        string xPath = Help.GetXPath(dap);
                        IXmlLineInfo lineInfo = dap;

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00035003_4");
                    }
                }

                // Unlike the rules above, this one has no PNIO_Version condition; a
                // HighAvailability DAP without CIR_Supported set to true is reported at any
                // version.
                bool cirSupported = false;
                string cirSupportedValue = Help.GetAttributeValueFromXElement(dap, "CIR_Supported");

                if (!String.IsNullOrEmpty(cirSupportedValue))
                    cirSupported = XmlConvert.ToBoolean(cirSupportedValue);

                if (cirSupported == false && applicationClasses.Contains("HighAvailability"))
                {
                    string msg = Help.GetMessageString(@"M_0x00035003_5");
                    string xPath = Help.GetXPath(certificationInfo);
                    IXmlLineInfo lineInfo = certificationInfo;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, msg, xPath, ReportCategories.TypeSpecific, "0x00035003_5");
                }
            }

            return true;
        }
        #endregion
    }
}
