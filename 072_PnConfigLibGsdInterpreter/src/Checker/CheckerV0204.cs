/*
 * Adds the GSDML V2.4 rule set on top of the V2.35 checker. It extends the token, element and
 * value-list tables that the base classes use to validate attribute values, appends seven check
 * ids to the registered list, and implements those checks as the CheckCN_0x0004000x methods. Each
 * check walks the loaded Gsd document with LINQ to XML, drops elements below "Embedded", and
 * follows DAP, port and submodule links through SubmoduleToDapDictionary, DapToPortDictionary and
 * PortToDapDictionary, which this class reads but never fills. Findings are announced as
 * GsdrtError reports through Store, carrying the element's line, position and XPath. Every check
 * returns true, so errors travel only through the report store.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using PnConfigLib.GSDI;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    /// <summary>
    /// Check class for GSDML V2.4 data
    /// </summary>
    /// <remarks>
    /// The CheckerVxxxx classes implement the checks for GSDML v2.3 and higher.
    /// </remarks>
    /// <seealso cref="CheckerV0203"/>
    internal class CheckerV0204 : CheckerV02035
    {
        #region Definition of checks (for interface bodies see header of Checker class) 

        /// <summary>
        /// A list of attribute names where the corresponding values must be handled as tokens. Caution: this property can not be set, it is defined statically to avoid
        /// modifications for testing purposes.
        /// Since version 1.0.x we do also detect unsigned-integer and integer attributes now, they must be added to this list too.
        /// </summary>
        override protected string AttributesWithTokenList
        {
            // The result is one XPath union expression: the base expression comes first, then the
            // V2.4 attribute paths, each joined with " | ". A derived class can append further
            // paths the same way.
            get
            {
                var attributesWithTokenList = base.AttributesWithTokenList + " | " +
                                              "//gsddef:WorkingClock/@Role | //gsddef:GlobalTime/@Role | " +
                                              "//gsddef:MAUTypeItem/@SupportedFeatures | " +
                                              "//gsddef:DeviceAccessPointItem/@SFPDiagnosisSupported | " +
                                              "//gsddef:PortSubmoduleItem/@SFPDiagnosisMonitoring | " +
                                              "//gsddef:InterfaceSubmoduleItem/@SupportedServiceProtocols | " +
                                              "//gsddef:CertificationInfoExt/@ApplicationClass | " +
                                              "//gsddef:SystemRedundancy/@DeviceTypes | " +
                                              "//gsddef:CertificationInfoExt/@ConformanceClass";
                return attributesWithTokenList;
            }
        }

        #endregion

        /// <summary>
        /// Implement the abstract base function.
        /// </summary>
        /// <returns>The name of the schema info file.</returns>
        public override string GetSchemaFileName()
        {
            // Only a bare file name is returned, with no directory part.
            return @"gsdml-deviceprofile-v2.4.xsd";
        }

        /// <summary>
        /// Register all checks. Overrides the base function and returns true if all checks could be registered.
        /// </summary>
        /// <returns>
        /// True = all checks registered,
        /// False = something went wrong.
        /// </returns>
        /// <remarks>
        /// All checks are added to the "Checks" list that contains all checks from the base classes plus the
        /// function to check the attribute values. This list is processed when function <see cref="CheckAllContent"/>
        /// is called.
        /// If the function is not able to register all checks, it returns "false".
        /// </remarks>
        override protected bool RegisterChecks()
        {
            bool checkResult = base.RegisterChecks(); // Start with base class checks! Caution: this has some side effects when using the derived checkers.

            //Use item numbers to ensure the right order! For updates check version within names, e.g. ComputeGsdmlValueListV210

            if (Checks == null) Checks = new List<string>();

            // The ids are appended after all base-class ids. Each one matches the suffix of a
            // CheckCN_ method below, for example 0x00040000 and CheckCN_0x00040000, so adding them
            // in ascending order keeps the numbering order the comment above asks for.
            Checks.Add("0x00040000");

            Checks.Add("0x00040001");

            Checks.Add("0x00040002");

            Checks.Add("0x00040003");

            Checks.Add("0x00040004");

            Checks.Add("0x00040005");

            Checks.Add("0x00040006");

            // Only the base result is passed on; the Add calls in this override cannot turn it
            // false.
            return (checkResult);
        }

        /// <summary>
        /// Obsolete checks can be eliminated simply using this function to reduce the unwanted interference.
        /// </summary>
        /// <returns>
        /// True = all checks could be unregistered,
        /// False = something went wrong.
        /// </returns>
        override protected bool DeregisterObsoleteChecks()
        {
            bool checkResult = base.DeregisterObsoleteChecks(); // Start with base class checks! Caution: this has some side effects when using the derived checkers.

            try
            {

            }
            catch (NotSupportedException)
            {
                checkResult = false;
            }

            // Nothing is deregistered at this level, so the result is the base class outcome
            // unless the catch block sets it to false.
            return (checkResult);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CheckerV0204()
            : base()
        {
            // Help.CheckSchemaVersion compares elements against the SupportedGsdmlVersion set
            // here. Every report in the checks below that is gated by that call depends on this
            // value.
            SetSupportedGsdmlVersion("V2.4"); //Caution: mandatory!
        }

        #region Element, attribute and value list descriptions

        /// <summary>
        /// Define a new element names list and corresponding attribute name(s)
        /// </summary>
        /// <remarks>
        /// Names and descriptions must use the GSDML names (SPR PN-50121).
        /// For GSDML-V2.4 you can add the following element names:
        /// "CertificationInfoExt"
        /// "TSN"
        /// "SystemRedundancy"
        /// "SFPDiagnosisSupported"
        /// "SFPDiagnosisMonitoring"
        /// "UnnecessaryAfterResetFactoryCrossCommunicationImpact"
        /// </remarks>
        override protected void DefineElementDescriptions()
        {
            // The base descriptions are filled first, so this override only adds to an already
            // populated table.
            base.DefineElementDescriptions();

            // The entry goes into ElementDescriptions, a static member of CheckerV0100 that all
            // checker instances share. It pairs the element CertificationInfoExt with its
            // attribute ConformanceClass.
            CheckerV0100.ElementDescriptions.Add("CertificationInfoExt", "ConformanceClass");
        }

        /// <summary>
        /// Define a new attribute names list and allowed tokens
        /// </summary>
        /// <remarks>
        /// Names and descriptions must use the GSDML names (SPR PN-50121).
        /// </remarks>
        override protected void DefineAttributeTokenDescriptions()
        {
            // The base call must run first: the lookups of IsochroneModeInRT_Classes and
            // SupportedRT_Classes further down read entries that it is expected to have created.
            base.DefineAttributeTokenDescriptions();

            //TimeSynchronisation changes
            IList<string> roleItems = new List<string>();
            // Each block builds the allowed tokens for one attribute name. The keys are bare
            // attribute names, so the single Role entry serves both the WorkingClock and the
            // GlobalTime paths listed in AttributesWithTokenList.
            roleItems.Add("Master");
            roleItems.Add("Slave");
            AttributeTokenDictionary.Add("Role", roleItems);

            IList<string> supportedFeaturesItems = new List<string>();
            supportedFeaturesItems.Add("TSN");
            supportedFeaturesItems.Add("TSN_TAS");
            supportedFeaturesItems.Add("TSN_Preemption");
            AttributeTokenDictionary.Add("SupportedFeatures", supportedFeaturesItems);

            // SFPDiagnosisSupported on the DAP and SFPDiagnosisMonitoring on a port accept the
            // same three tokens, which lets CheckCN_0x00040002 match them one to one.
            IList<string> sfpDiagnosisSupportedItems = new List<string>();
            sfpDiagnosisSupportedItems.Add("ThresholdBased");
            sfpDiagnosisSupportedItems.Add("TxFault");
            sfpDiagnosisSupportedItems.Add("RxLoss");
            AttributeTokenDictionary.Add("SFPDiagnosisSupported", sfpDiagnosisSupportedItems);

            IList<string> sfpDiagnosisMonitoringItems = new List<string>();
            sfpDiagnosisMonitoringItems.Add("ThresholdBased");
            sfpDiagnosisMonitoringItems.Add("TxFault");
            sfpDiagnosisMonitoringItems.Add("RxLoss");
            AttributeTokenDictionary.Add("SFPDiagnosisMonitoring", sfpDiagnosisMonitoringItems);

            // These are the tokens that CheckCN_0x00040001 searches for, RSI in particular, after
            // splitting the attribute on ';'.
            IList<string> supportedServiceProtocolsItems = new List<string>();
            supportedServiceProtocolsItems.Add("CLRPC");
            supportedServiceProtocolsItems.Add("RSI");
            AttributeTokenDictionary.Add("SupportedServiceProtocols", supportedServiceProtocolsItems);

            //SysRed changes
            IList<string> deviceTypesItems = new List<string>();
            // These tokens are the ones GetDeviceTypes splits out of SystemRedundancy/@DeviceTypes
            // and that CheckCN_0x00040003 compares DeviceType against.
            deviceTypesItems.Add("S2");
            deviceTypesItems.Add("R1");
            deviceTypesItems.Add("R2");
            AttributeTokenDictionary.Add("DeviceTypes", deviceTypesItems);

            //SupportedRT_Classes
            IList<string> isochroneModeInRt_ClassesItems = AttributeTokenDictionary["IsochroneModeInRT_Classes"];
            // The existing lists are extended in place rather than replaced, so the base tokens
            // stay valid and the two stream classes become extra choices. CheckCN_0x00040005 later
            // looks for the same two strings in SupportedRT_Classes.
            isochroneModeInRt_ClassesItems.Add("RT_CLASS_STREAM_LO");
            isochroneModeInRt_ClassesItems.Add("RT_CLASS_STREAM_HI");
            IList<string> supportedRtClassesItems = AttributeTokenDictionary["SupportedRT_Classes"];
            supportedRtClassesItems.Add("RT_CLASS_STREAM_LO");
            supportedRtClassesItems.Add("RT_CLASS_STREAM_HI");

            IList<string> conformanceClassItems = new List<string>();
            // D is the only token allowed for ConformanceClass here. IsConformanceClassDOnly and
            // CheckCN_0x00040005 compare against the same literal.
            conformanceClassItems.Add("D");
            AttributeTokenDictionary.Add("ConformanceClass", conformanceClassItems);
        }

        /// <summary>
        /// Define new attribute value lists.
        /// </summary>
        /// <remarks>
        /// Names and descriptions must use the GSDML names (SPR PN-50121).
        /// If necessary, new value lists can replace existing lists
        /// What is deprecated and what is supported depends on the version under development.
        /// </remarks>
        override protected void DefineAttributeValueListDescriptions()
        {
            // The base lists are built first, so the v2.3 entry exists and can be replaced.
            base.DefineAttributeValueListDescriptions();

            // The key is removed before it is added again, so it stays unique. The new value
            // carries a "-v2.35" prefix in front of the ranges that also open the v2.35 list
            // below.
            AttributeValueListDictionary.Remove("MAUTypes-v2.3");
            const string mautypesV235 = "-v2.35 0 5 10..13 15..18 21..26 29..78";
            AttributeValueListDictionary.Add("MAUTypes-v2.3", mautypesV235);

            // The v2.35 list repeats those ranges and adds 79..102. A MAU type value of 90
            // therefore fits this list but none of the ranges in the v2.3 entry.
            const string mautypesV24 = @"0 5 10..13 15..18 21..26 29..78 79..102";
            AttributeValueListDictionary.Add("MAUTypes-v2.35", mautypesV24);
        }

        /// <summary>
        /// Get device types from GSD.
        /// </summary>
        /// <param name="dap">The device acces point to work with.</param>
        /// <returns></returns>
        override protected IList<string> GetDeviceTypes(XElement dap)
        {
            // The result is an empty list when the DAP has no SystemRedundancy child.
            IList<string> returnValue = new List<string>();

            //S2, R1 and R2 redundancy types are supported
            XElement sysRed = dap.Element(NamespaceGsdDef + "SystemRedundancy");
            if (sysRed != null)
            {
                // The text is split on ';' only, so "S2;R1" yields the tokens S2 and R1. A missing
                // token therefore shows up in the caller as a failed Contains.
                string deviceTypes = Help.CollapseWhitespace(Help.GetAttributeValueFromXElement(sysRed, "DeviceTypes"));
                returnValue = deviceTypes.Split(";".ToCharArray());
            }

            return returnValue;
        }

        /// <summary>
        /// Is conformance class D supported or not.
        /// </summary>
        /// <param name="dap">The device acces point to work with.</param>
        /// <returns></returns>
        override protected bool IsConformanceClassDOnly(XElement dap)
        {
            // The result is true only under three conditions: the DAP's CertificationInfo has
            // neither legacy attribute ConformanceClass nor ApplicationClass, exactly one
            // CertificationInfoExt exists anywhere below the DAP, and that element has
            // ConformanceClass "D".
            bool returnValue = false;

            XElement certInfo = dap.Element(NamespaceGsdDef + "CertificationInfo");
            if (certInfo != null)
            {
                XAttribute conformanceClass = certInfo.Attribute("ConformanceClass");
                XAttribute applicationClass = certInfo.Attribute("ApplicationClass"); //Check for backwards compatiblity

                // Descendants searches the whole DAP subtree, not only the CertificationInfo
                // child. A second CertificationInfoExt makes the count differ from one and the
                // result false, even if both elements say D.
                var xelements = dap.Descendants(NamespaceGsdDef + "CertificationInfoExt");
                if ((conformanceClass == null) && (applicationClass == null) && (xelements.Count() == 1))
                {
                    XElement certInfoExt = xelements.FirstOrDefault();
                    string conformanceClassExt = Help.GetAttributeValueFromXElement(certInfoExt, "ConformanceClass");
                    // The comparison is exact and case-sensitive, so "d" does not count.
                    if (conformanceClassExt == "D") returnValue = true;
                }
            }

            return returnValue;
        }

        #endregion

        #region Checks

        /// <summary>
        /// Check if "PROFIsafePIR_Supported"-attrib is set, then "PROFIsafeSupported"-attrib must be set in GSD too.
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCN_0x00040000()
        {
            // checkResult is never changed, so the method always returns true and all findings
            // reach the caller through Store reports.
            bool checkResult = true;

            // Both virtual and ordinary submodule items are visited. They are selected by local
            // name only, so elements with these names match in any namespace.
            IEnumerable<XElement> xelements = Gsd.Descendants().Where(x => (x.Name.LocalName == "VirtualSubmoduleItem") || (x.Name.LocalName == "SubmoduleItem"));
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd); //Skip nodes below "Embedded"

            foreach (XElement submod in xelements)
            {
                //0x00040000_1, 0x00040000_2, 0x00040000_3
                string profIsafeV26Supported = Help.GetAttributeValueFromXElement(submod, "PROFIsafePIR_Supported");
                bool profIsafeV26 = false;
                // An absent or empty attribute counts as false. XmlConvert.ToBoolean accepts
                // "true", "false", "1" and "0" and throws on any other text.
                if (!string.IsNullOrEmpty(profIsafeV26Supported)) profIsafeV26 = XmlConvert.ToBoolean(profIsafeV26Supported);

                // The three sub-checks below apply only to submodules whose PROFIsafePIR_Supported
                // is true; all other submodules are skipped.
                if (profIsafeV26)
                {
                    string profIsafeSupported = Help.GetAttributeValueFromXElement(submod, "PROFIsafeSupported");
                    bool profIsafe = false;
                    if (!string.IsNullOrEmpty(profIsafeSupported)) profIsafe = XmlConvert.ToBoolean(profIsafeSupported);

                    if (!profIsafe)
                    {
                        // The report is created only if Help.CheckSchemaVersion accepts this
                        // submodule for the V2.4 version set in the constructor.
                        if (Help.CheckSchemaVersion(submod, SupportedGsdmlVersion))
                        {
                            string messageString = Help.GetMessageString("M_0x00040000_1");
                            string xPath = Help.GetXPath(submod);
                            IXmlLineInfo xmlLine = submod;
                            Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040000_1");
                        }
                    }

                    // _2 looks only at the first F_ParameterRecordDataItem directly under
                    // RecordDataList. IsProfiSafeV26 decides whether that record satisfies the
                    // V2.6 requirement; a submodule without such a record is not reported.
                    XElement recordDataListItem = null;
                    XElement recordDataList = submod.Element(NamespaceGsdDef + "RecordDataList");
                    if (recordDataList != null) recordDataListItem = recordDataList.Element(NamespaceGsdDef + "F_ParameterRecordDataItem");
                    if ((recordDataListItem != null) && (!IsProfiSafeV26(recordDataListItem)))
                    {
                        if (Help.CheckSchemaVersion(submod, SupportedGsdmlVersion))
                        {
                            string messageString = Help.GetMessageString("M_0x00040000_2");
                            string xPath = Help.GetXPath(submod);
                            IXmlLineInfo xmlLine = submod;
                            Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040000_2");
                        }
                    }

                    // The list is created anew for each submodule. It only stops the same port or
                    // DAP from being reported twice while this one submodule is processed.
                    List<XElement> invalidSubmodItems = new List<XElement>(); //Indicates those sub modules where the check already generated a message
                    IList<XElement> dapItems = new List<XElement>();
                    // A submodule found in SubmoduleToDapDictionary is checked against every DAP
                    // it maps to. A submodule without an entry falls through to the
                    // virtual-submodule branch, and its dapItems stays empty.
                    if (SubmoduleToDapDictionary.ContainsKey(submod))
                    {
                        dapItems = SubmoduleToDapDictionary[submod];
                    }
                    else
                    {
                        if (submod.Name.LocalName == "VirtualSubmoduleItem") //Virtual submodules are not related to DAPs, they are so to say replicated in the corresponding NetworkPort Items
                        {//0x00040000_3
                            // The virtual submodule's grandparent is taken as the item that owns
                            // it, and that item's PrmBeginPrmEndSequenceSupported must be true.
                            // Absent or empty counts as false and gives a _3 report at that
                            // element.
                            XElement networkPort = submod.Parent.Parent;
                            string prmBeginPrmEndSequenceSupported = Help.GetAttributeValueFromXElement(networkPort, "PrmBeginPrmEndSequenceSupported");
                            bool prmBeginPrmEndSequenceSupportedValue = false;
                            if (!string.IsNullOrEmpty(prmBeginPrmEndSequenceSupported)) prmBeginPrmEndSequenceSupportedValue = XmlConvert.ToBoolean(prmBeginPrmEndSequenceSupported);

                            if (!prmBeginPrmEndSequenceSupportedValue)
                            {
                                if (!invalidSubmodItems.Contains(networkPort))
                                {
                                    if (Help.CheckSchemaVersion(networkPort, SupportedGsdmlVersion))
                                    {
                                        string messageString = Help.GetMessageString("M_0x00040000_3");
                                        string xPath = Help.GetXPath(networkPort);
                                        IXmlLineInfo xmlLine = networkPort;
                                        Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040000_3");
                                        invalidSubmodItems.Add(networkPort);
                                    }
                                }
                            }
                        }
                    }

                    //0x00040000_3
                    foreach (XElement dap in dapItems)
                    {
                        string prmBeginPrmEndSequenceSupported = Help.GetAttributeValueFromXElement(dap, "PrmBeginPrmEndSequenceSupported");
                        bool prmBeginPrmEndSequenceSupportedValue = false;
                        if (!string.IsNullOrEmpty(prmBeginPrmEndSequenceSupported)) prmBeginPrmEndSequenceSupportedValue = XmlConvert.ToBoolean(prmBeginPrmEndSequenceSupported);

                        // DAPs that support the PrmBegin/PrmEnd sequence pass. For example, a PIR
                        // submodule plugged into two DAPs, one with the attribute true and one
                        // without it, produces a single _3 report, at the second DAP.
                        if (prmBeginPrmEndSequenceSupportedValue) continue;

                        if (invalidSubmodItems.Contains(dap)) continue;

                        if (Help.CheckSchemaVersion(dap, SupportedGsdmlVersion))
                        {
                            string messageString = Help.GetMessageString("M_0x00040000_3");
                            string xPath = Help.GetXPath(dap);
                            IXmlLineInfo xmlLine = dap;
                            Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040000_3");
                            invalidSubmodItems.Add(dap);
                        }
                    }
                }
            }

            return checkResult;
        }

        /// <summary>
        /// Check if InterfaceSubmoduleItems with attrib "SupportedServiceProtocols" containing "RSI" only can be used
        /// with PnioVersion 2.4 or higher.
        /// Check if submodule with a GSDML-Version 2.4 and "CertificationInfo" with "ConformanceClass" = "D" exists
        /// then the submodule InterfaceSubmoduleItem with "SupportedServiceProtocols"-attribute has to exist an
        /// include the value "RSI" (e.g. "RSI;CLRPC" or "RSI").
        /// </summary>
        /// <returns>
        /// True = no error detected or error is not relevant,
        /// False = an error is detected an reported.
        /// </returns>
        protected virtual bool CheckCN_0x00040001()
        {
            // Every InterfaceSubmoduleItem outside "Embedded" is checked, whether or not it
            // declares SupportedServiceProtocols.
            IEnumerable<XElement> xelements = Gsd.Descendants(NamespaceGsdDef + "InterfaceSubmoduleItem");
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd); //Skip nodes below "Embedded"

            foreach (XElement interfaceSubmod in xelements)
            {
                IXmlLineInfo xmlLine = interfaceSubmod;
                // The interface submodule's grandparent is taken as its DAP, and that DAP's
                // PNIO_Version drives the _1 rule.
                XElement dap = interfaceSubmod.Parent.Parent;
                double version = GetPnioVersion(Help.GetAttributeValueFromXElement(dap, "PNIO_Version"));
                string supportedServProtocol = Help.GetAttributeValueFromXElement(interfaceSubmod, "SupportedServiceProtocols");
                // The protocol text is split on ';' without trimming, so "RSI;CLRPC" gives RSI and
                // CLRPC, and Contains needs an exact token match.
                IList<string> supportedServProtList = new List<string>(supportedServProtocol.Split(";".ToCharArray()));

                // _1: a DAP whose PNIO_Version evaluates below 2.4 must not list RSI. _2 below is
                // checked at every version.
                if (version < 2.4)
                {
                    //0x00040001_1
                    if (supportedServProtList.Contains("RSI"))
                    {
                        string messageString = Help.GetMessageString("M_0x00040001_1");
                        string xPath = Help.GetXPath(interfaceSubmod);
                        Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040001_1");
                    }
                }

                //0x00040001_2
                IEnumerable<XElement> certInfoExt = dap.Descendants(NamespaceGsdDef + "CertificationInfoExt");
                // One _2 report is created for each CertificationInfoExt under the DAP whose
                // ConformanceClass is exactly D. Two such entries therefore give two reports for
                // the same interface.
                foreach (XElement certInfo in certInfoExt)
                {
                    string confClass = Help.GetAttributeValueFromXElement(certInfo, "ConformanceClass");
                    if (string.Compare(confClass, "D", StringComparison.InvariantCulture) == 0)
                    {
                        //Found ConformanceClass="D" check SupportedServiceProtocol for RSI
                        if (!supportedServProtList.Contains("RSI"))
                        {
                            string messageString = Help.GetMessageString("M_0x00040001_2");
                            string xPath = Help.GetXPath(interfaceSubmod);
                            Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040001_2");
                        }
                    }
                }
            }

            // Always true; errors are only reported through Store.
            return true; //Check only!
        }

        /// <summary>
        /// Check attributes DeviceTypes (for SysRed) and SFPDiagnosisSupported (for SFP Diagnosis).
        /// </summary>
        /// <returns>
        /// True = no error detected or not relevant,
        /// False = an error is detected an reported.
        /// </returns>
        protected virtual bool CheckCN_0x00040002()
        {
            // Only DAPs that declare SFPDiagnosisSupported are visited; DAPs without it are not
            // checked here.
            IEnumerable<XElement> xelements = Gsd.Descendants(NamespaceGsdDef + "DeviceAccessPointItem").Where(x => x.Attribute("SFPDiagnosisSupported") != null);
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd); //Skip nodes below "Embedded"

            foreach (XElement dap in xelements)
            {
                IXmlLineInfo xmlLine = dap;
                string sfpDiagnosisSupported = Help.GetAttributeValueFromXElement(dap, "SFPDiagnosisSupported");
                IList<string> sfpDiagnosisSupportedList = new List<string>(sfpDiagnosisSupported.Split(";".ToCharArray()));

                IList<XElement> ports;
                // TryGetValue leaves ports null when the DAP has no entry, and the next test
                // treats that like an empty port list.
                DapToPortDictionary.TryGetValue(dap, out ports);

                // _1: a DAP that declares SFP diagnosis but has no ports has nothing that could
                // monitor it.
                if ((ports == null) || (ports.Count == 0))
                {
                    //0x00040002_1
                    string messageString = Help.GetMessageString("M_0x00040002_1");
                    string xPath = Help.GetXPath(dap);
                    Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040002_1");
                }
                else
                {
                    //0x00040002_2
                    bool foundSupportedDiagnosisMode = true;
                    // The flag starts true so that the first token enters the loop. Each token
                    // then resets it and needs at least one port whose SFPDiagnosisMonitoring
                    // contains it. Example: supported "TxFault;RxLoss", with ports monitoring
                    // "TxFault" and "ThresholdBased;TxFault". TxFault is found, RxLoss is not, the
                    // loop stops, and missingMode holds RxLoss.
                    string missingMode = string.Empty;
                    //Hint: This code only works for attribute with semi-colon preceding token lists!
                    foreach (var sfpDiagnoisSupported in sfpDiagnosisSupportedList)
                    {
                        // The loop ends at the first token that no port covers, so only that token
                        // is named in the message, even if later tokens are missing too.
                        if (!foundSupportedDiagnosisMode) break; //Stop if result is false

                        missingMode = sfpDiagnoisSupported;
                        foundSupportedDiagnosisMode = false;

                        foreach (var port in ports)
                        {
                            string sfpDiagnisMonitoring = Help.GetAttributeValueFromXElement(port, "SFPDiagnosisMonitoring");
                            IList<string> sfpDiagnosisMonitoringList = new List<string>(sfpDiagnisMonitoring.Split(";".ToCharArray()));

                            if (sfpDiagnosisMonitoringList.Contains(sfpDiagnoisSupported))
                            {
                                foundSupportedDiagnosisMode = true;
                                break;
                            }
                        }
                    }

                    if (!foundSupportedDiagnosisMode)
                    {
                        // The missing token is formatted into the message text with the invariant
                        // culture.
                        string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00040002_2"), missingMode);
                        string xPath = Help.GetXPath(dap);
                        Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040002_2");
                    }
                }
            }

            return true; //Check only!
        }

        /// <summary>
        /// Device type is checked both with attrib RequiredSchemaVersion and DeviceType.
        /// If DeviceType is not available, it is calculated from the SystemRedundancy-subelement FixedInSlots.
        /// </summary>
        /// <returns>
        /// True = no error detected or error is not relevant,
        /// False = an error is detected an reported.
        /// </returns>
        protected virtual bool CheckCN_0x00040003()
        {
            //0x00040003_1
            IEnumerable<XElement> xelements = Gsd.Descendants(NamespaceGsdDef + "SystemRedundancy").Where(x => x.Attribute("DeviceType") != null);
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd); //Skip nodes below "Embedded"

            // _1: a SystemRedundancy element that names a DeviceType must name one of the tokens
            // in its DAP's DeviceTypes. For example, DeviceType R2 with DeviceTypes "S2;R1" is
            // reported.
            foreach (XElement sysRed in xelements)
            {
                IXmlLineInfo xmlLine = sysRed;
                string deviceType = Help.GetAttributeValueFromXElement(sysRed, "DeviceType");
                // sysRed.Parent is passed because GetDeviceTypes looks for the SystemRedundancy
                // child of the element it receives. That child is this same element.
                IList<string> deviceTypeList = GetDeviceTypes(sysRed.Parent);
                if (!deviceTypeList.Contains(deviceType))
                {
                    string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00040003_1"), deviceType);
                    string xPath = Help.GetXPath(sysRed);
                    Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040003_1");
                }
            }

            // _2: a SystemRedundancy element without DeviceType is accepted only when its parent's
            // RequiredSchemaVersion evaluates to 2.4 or more.
            xelements = Gsd.Descendants(NamespaceGsdDef + "SystemRedundancy").Where(x => x.Attribute("DeviceType") == null);
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd); //Skip nodes below "Embedded"

            //0x00040003_2
            foreach (XElement sysRed in xelements)
            {
                IXmlLineInfo xmlLine = sysRed;
                // The version stays 0.0 when RequiredSchemaVersion is missing or empty, so such a
                // parent is always reported.
                double version = 0.0d;
                string requiredSchemaVersion = Help.GetAttributeValueFromXElement(sysRed.Parent, "RequiredSchemaVersion");
                if (!string.IsNullOrEmpty(requiredSchemaVersion)) version = GetPnioVersion(requiredSchemaVersion);
                if (version < 2.4)
                {
                    string messageString = Help.GetMessageString("M_0x00040003_2");
                    string xPath = Help.GetXPath(sysRed);
                    Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040003_2");
                }
            }

            //0x00040003_3
            xelements = Gsd.Descendants(NamespaceGsdDef + "SystemRedundancy");
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd); //Skip nodes below "Embedded"

            foreach (XElement sysRedItem in xelements)
            {
                // _3 applies only to parents that DapRedundancySupported accepts.
                var dapItem = sysRedItem.Parent;
                if (DapRedundancySupported(dapItem))
                {
                    List<uint> slots = new List<uint>();
                    var fixedInSlotsAttr = dapItem.Attribute("FixedInSlots");

                    // FixedInSlots is turned into a list of ranges with From and To bounds. Store
                    // is passed along for any parse reports.
                    IList<ValueListHelper.ValueRangeT> normalizedFixedInSlotLst = ValueListHelper.NormalizeValueList(fixedInSlotsAttr, Store);

                    //Coding loop for SPR PN-59031 (a PnIoStd device may claim only a maximum of three slots!)
                    uint count = 0; //Counts number of slots (max=3)
                    // Slots are expanded range by range until three are collected, counting across
                    // all ranges. "0 2 4 6" gives 0, 2 and 4, and "1..100" gives 1, 2 and 3, so
                    // the list never holds more than three entries.
                    for (int index = 0; index < normalizedFixedInSlotLst.Count; index++)
                    {
                        uint slotNumber = normalizedFixedInSlotLst[index].From;
                        while ((slotNumber <= normalizedFixedInSlotLst[index].To) && (count < 3)) //Consider max=3 slots!
                        {
                            slots.Add(slotNumber++);
                            count++;
                        }
                    }

                    //Report only one issue if more than 2 slots are found.
                    if ((slots.Count == 2) && (S2RedundancySupported(dapItem)))
                    {
                        // _3 is raised when FixedInSlots yields exactly two slots and S2
                        // redundancy is supported, as with "1..2". One slot passes, and so do
                        // three or more.
                        if (Help.CheckSchemaVersion(sysRedItem, SupportedGsdmlVersion))
                        {
                            string messageString = Help.GetMessageString("M_0x00040003_3");
                            string xPath = Help.GetXPath(fixedInSlotsAttr);
                            // The report points at the FixedInSlots attribute itself. XAttribute
                            // supplies line information through IXmlLineInfo just as XElement
                            // does.
                            IXmlLineInfo xmlLine = fixedInSlotsAttr;
                            Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040003_3");
                        }
                    }
                }
            }

            return true; //Check only!
        }

        /// <summary>
        /// Check devices with version 2.3 and higher.
        /// </summary>
        /// <returns>
        /// True = no error detected or error is not relevant,
        /// False = an error is detected an reported.
        /// </returns>
        protected virtual bool CheckCN_0x00040004()
        {
            IEnumerable<XElement> xelements = Gsd.Descendants(NamespaceGsdDef + "CertificationInfo");
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd); //Skip nodes below "Embedded"

            foreach (XElement certInfo in xelements)
            {
                IXmlLineInfo xmlLine = certInfo;
                // The CertificationInfo's parent is taken as the DAP for both PNIO_Version and
                // RequiredSchemaVersion.
                XElement dap = certInfo.Parent;
                XAttribute conformanceClass = certInfo.Attribute("ConformanceClass");
                XAttribute applicationClass = certInfo.Attribute("ApplicationClass"); //Check for backwards compatiblity

                // Only a direct CertificationInfoExt child is considered here, unlike the subtree
                // search in IsConformanceClassDOnly.
                XElement certInfoExt = certInfo.Element(NamespaceGsdDef + "CertificationInfoExt");

                double version = GetPnioVersion(Help.GetAttributeValueFromXElement(dap, "PNIO_Version"));
                if (version < 2.4)
                {//0x00040004_1
                    // _1: below PNIO 2.4 both legacy attributes are required and the extension
                    // element is not allowed. A missing attribute or a present child triggers the
                    // report.
                    if ((conformanceClass == null) || (applicationClass == null) || (certInfoExt != null))
                    {
                        string messageString = Help.GetMessageString("M_0x00040004_1");
                        string xPath = Help.GetXPath(certInfo);
                        Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040004_1");
                    }
                }
                else
                {
                    // _2: from 2.4 on, the legacy attributes must come as a pair, so exactly one
                    // of them present is reported. Both present passes with no further test.
                    if ((conformanceClass == null && applicationClass != null) || (conformanceClass != null && applicationClass == null))
                    {//0x00040004_2
                        string messageString = Help.GetMessageString("M_0x00040004_2");
                        string xPath = Help.GetXPath(certInfo);
                        Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040004_2");
                    }
                    else if ((conformanceClass == null) && (applicationClass == null))
                    {
                        // The default of 1.0 makes a DAP without RequiredSchemaVersion fail the
                        // 2.4 test. Dropping both legacy attributes thus requires the DAP to
                        // declare RequiredSchemaVersion of at least 2.4, or _3 follows.
                        double dapVersion = 1.0;
                        string dapSchemaVersion = Help.GetAttributeValueFromXElement(dap, "RequiredSchemaVersion");
                        if (!string.IsNullOrEmpty(dapSchemaVersion)) dapVersion = GetPnioVersion(dapSchemaVersion);
                        if (dapVersion < 2.4)
                        {//0x00040004_3
                            string messageString = Help.GetMessageString("M_0x00040004_3");
                            string xPath = Help.GetXPath(certInfo);
                            Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040004_3");
                        }
                    }
                }
            }

            return true; //Check only!
        }

        /// <summary>
        /// Check for conformance class D devices: TSN time synchronisation supported, TSN supported, "MinDeviceInterval" check.
        /// </summary>
        /// <returns>
        /// True = no error detected or error is not relevant,
        /// False = an error is detected an reported.
        /// </returns>
        protected virtual bool CheckCN_0x00040005()
        {
            IEnumerable<XElement> xelements = Gsd.Descendants(NamespaceGsdDef + "CertificationInfo");
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd); //Skip nodes below "Embedded"

            foreach (XElement certInfo in xelements)
            {
                XElement dap = certInfo.Parent;

                XAttribute conformanceClass = certInfo.Attribute("ConformanceClass");
                XAttribute applicationClass = certInfo.Attribute("ApplicationClass"); //Check for backwards compatiblity

                // Every CertificationInfoExt anywhere under the DAP is checked, and each one with
                // ConformanceClass D runs all six sub-checks. The same DAP can therefore be
                // reported once per such element.
                var certInfoExtItems = dap.Descendants(NamespaceGsdDef + "CertificationInfoExt");
                foreach (XElement certInfoExt in certInfoExtItems)
                {
                    string confClass = Help.GetAttributeValueFromXElement(certInfoExt, "ConformanceClass");
                    // ApplicationClass is whitespace-collapsed and split on ';'. "HighPerformance"
                    // among its tokens is reported as _1 for class D.
                    string appClass = Help.CollapseWhitespace(Help.GetAttributeValueFromXElement(certInfoExt, "ApplicationClass"));
                    IList<string> appClassList = appClass.Split(";".ToCharArray());

                    if (confClass == "D")
                    {
                        if (appClassList.Contains("HighPerformance"))
                        {//0x00040005_1
                            string messageString = Help.GetMessageString("M_0x00040005_1");
                            string xPath = Help.GetXPath(certInfoExt);
                            IXmlLineInfo xmlLine = certInfoExt;
                            Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040005_1");
                        }

                        // Only the first InterfaceSubmoduleItem under the DAP is examined, both
                        // for the RT classes and later for MulticastBoundarySupported. Without
                        // one, _2 and _6 are skipped.
                        XElement interfaceSubmodItem = dap.Descendants(NamespaceGsdDef + "InterfaceSubmoduleItem").FirstOrDefault();
                        if (interfaceSubmodItem != null)
                        {
                            string supportedRtClasses = Help.GetAttributeValueFromXElement(interfaceSubmodItem, "SupportedRT_Classes");
                            IList<string> supportedRtClassesItem = supportedRtClasses.Split(";".ToCharArray());
                            // _2 needs at least one of the two stream classes that
                            // DefineAttributeTokenDescriptions added to SupportedRT_Classes.
                            // "RT_CLASS_STREAM_LO" alone is enough.
                            if (!supportedRtClassesItem.Contains("RT_CLASS_STREAM_LO") && !supportedRtClassesItem.Contains("RT_CLASS_STREAM_HI"))
                            {//0x00040005_2
                                string messageString = Help.GetMessageString("M_0x00040005_2");
                                string xPath = Help.GetXPath(certInfoExt);
                                IXmlLineInfo xmlLine = certInfoExt;
                                Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040005_2");
                            }
                        }

                        XElement timeSyncItem = dap.Descendants(NamespaceGsdDef + "TimeSynchronisation").FirstOrDefault();
                        XElement workClock = null;
                        // WorkingClock is looked up anywhere under the DAP, but only when a
                        // TimeSynchronisation exists there. Missing either one gives _3.
                        if (timeSyncItem != null) workClock = dap.Descendants(NamespaceGsdDef + "WorkingClock").FirstOrDefault();
                        if (workClock == null)
                        {//0x00040005_3
                            string messageString = Help.GetMessageString("M_0x00040005_3");
                            string xPath = Help.GetXPath(certInfoExt);
                            IXmlLineInfo xmlLine = certInfoExt;
                            Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040005_3");
                        }

                        //0x00040005_4
                        bool tsnSupported = false;
                        IList<XElement> ports;
                        // TSN counts as supported if any MAUTypeItem of any port of the DAP lists
                        // the TSN token. The break leaves only the MAU item loop; the flag stays
                        // true while the remaining ports are scanned.
                        if (DapToPortDictionary.TryGetValue(dap, out ports))
                        {
                            foreach (XElement port in ports)
                            {
                                var mauTypeItems = port.Descendants(NamespaceGsdDef + "MAUTypeItem").Where(x => x.Attribute("SupportedFeatures") != null);
                                foreach (XElement mauTypeItem in mauTypeItems)
                                {
                                    string supportedFeatures = Help.GetAttributeValueFromXElement(mauTypeItem, "SupportedFeatures");
                                    if (!string.IsNullOrEmpty(supportedFeatures))
                                    {
                                        IList<string> supportedFeaturesList = supportedFeatures.Split(";".ToCharArray());
                                        if (supportedFeaturesList.Contains("TSN"))
                                        {
                                            tsnSupported = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (!tsnSupported)
                        {//0x00040005_4
                            string messageString = Help.GetMessageString("M_0x00040005_4");
                            string xPath = Help.GetXPath(certInfoExt);
                            IXmlLineInfo xmlLine = certInfoExt;
                            Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040005_4");
                        }

                        ushort minDevInterval = 0;
                        string minDeviceIntervalValue = Help.GetAttributeValueFromXElement(dap, "MinDeviceInterval");
                        // An absent MinDeviceInterval stays 0 and passes. XmlConvert.ToUInt16
                        // throws for text that is not an integer from 0 to 65535.
                        if (!string.IsNullOrEmpty(minDeviceIntervalValue)) minDevInterval = XmlConvert.ToUInt16(minDeviceIntervalValue);

                        // _5: the value must not exceed 128, so 128 passes and 256 is reported.
                        if (minDevInterval > 128)
                        {//0x00040005_5
                            string messageString = Help.GetMessageString("M_0x00040005_5");
                            string xPath = Help.GetXPath(certInfoExt);
                            IXmlLineInfo xmlLine = certInfoExt;
                            Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040005_5");
                        }

                        //0x00040005_6
                        if ((conformanceClass == null) && (applicationClass == null) && (interfaceSubmodItem != null))
                        {
                            // _6 applies only when CertificationInfo has neither legacy attribute
                            // and an interface submodule exists. In that case an interface that
                            // sets MulticastBoundarySupported to true is reported.
                            bool multicastBoundarySupported = false;
                            string multicastBoundarySupportedItem = Help.GetAttributeValueFromXElement(interfaceSubmodItem, "MulticastBoundarySupported");
                            if (!string.IsNullOrEmpty(multicastBoundarySupportedItem)) multicastBoundarySupported = XmlConvert.ToBoolean(multicastBoundarySupportedItem);

                            if (multicastBoundarySupported)
                            {
                                string messageString = Help.GetMessageString("M_0x00040005_6");
                                string xPath = Help.GetXPath(interfaceSubmodItem);
                                IXmlLineInfo xmlLine = interfaceSubmodItem;
                                Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040005_6");
                            }
                        }
                    }
                }
            }

            return true; //Check only!
        }

        /// <summary>
        /// Check MAU type items with the attribute "SupportedFeatures" (PNIO version, TSN feature combinations and MAU type values).
        /// </summary>
        /// <returns>
        /// True = no error detected or error is not relevant,
        /// False = an error is detected an reported.
        /// </returns>
        protected virtual bool CheckCN_0x00040006()
        {
            // Only MAU type items that declare SupportedFeatures are checked.
            IEnumerable<XElement> xelements = Gsd.Descendants(NamespaceGsdDef + "MAUTypeItem").Where(x => x.Attribute("SupportedFeatures") != null);
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd); //Skip nodes below "Embedded"

            foreach (XElement mauTypeItem in xelements)
            {
                IList<XElement> dapItems;
                // The MAU item's grandparent is used as its port to find the DAPs it belongs to.
                // Items whose port is missing from PortToDapDictionary are skipped entirely,
                // including _2 to _4.
                XElement port = mauTypeItem.Parent.Parent;
                if (!PortToDapDictionary.TryGetValue(port, out dapItems)) continue; //This should never happen!
                //0x00040006_1
                foreach (XElement dap in dapItems)
                {
                    double version = GetPnioVersion(Help.GetAttributeValueFromXElement(dap, "PNIO_Version"));
                    if (version < 2.4)
                    {//0x00040006_1
                        string messageString = Help.GetMessageString("M_0x00040006_1");
                        string xPath = Help.GetXPath(mauTypeItem);
                        IXmlLineInfo xmlLine = mauTypeItem;
                        Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040006_1");
                        // _1 is reported at most once per MAU item: the first DAP with
                        // PNIO_Version below 2.4 triggers it and ends the DAP loop.
                        break;
                    }
                }

                string supportedFeatures = Help.GetAttributeValueFromXElement(mauTypeItem, "SupportedFeatures");
                if (!string.IsNullOrEmpty(supportedFeatures))
                {
                    // The features are split on ';' without trimming, so each token must match
                    // exactly.
                    IList<string> supportedFeaturesList = supportedFeatures.Split(";".ToCharArray());
                    //0x00040006_2
                    if ((supportedFeaturesList.Contains("TSN_TAS") || supportedFeaturesList.Contains("TSN_Preemption")) && (!supportedFeaturesList.Contains("TSN")))
                    {//0x00040006_2
                        // _2: TSN_TAS or TSN_Preemption without TSN itself is reported, as with
                        // "TSN_TAS" alone.
                        string messageString = Help.GetMessageString("M_0x00040006_2");
                        string xPath = Help.GetXPath(mauTypeItem);
                        IXmlLineInfo xmlLine = mauTypeItem;
                        Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040006_2");
                    }

                    //0x00040006_3
                    if (supportedFeaturesList.Contains("TSN"))
                    {
                        // The ranges are normalised again for each MAU item. A value matches a
                        // range when it lies between From and To inclusive.
                        const string noTsnValues = @"0 5 10..13 15..18 42..46";
                        List<ValueListHelper.ValueRangeT> noTsnTokenValueList;
                        ValueListHelper.NormalizeValueList(noTsnValues, out noTsnTokenValueList);

                        // Value is parsed only for items that list TSN. A Value that is not an
                        // integer from 0 to 65535 makes XmlConvert.ToUInt16 throw.
                        ushort valueA = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(mauTypeItem, "Value"));
                        // _3: without TSN_TAS, a Value inside the first range set is reported. For
                        // example, "TSN" with Value 11 matches 10..13.
                        if ((!supportedFeaturesList.Contains("TSN_TAS")))
                        {
                            for (int index = 0; index < noTsnTokenValueList.Count; index++)
                            {
                                // The ranges in each list are disjoint, so at most one range
                                // matches, giving at most one report per item for each rule.
                                if ((valueA >= noTsnTokenValueList[index].From) && (!(valueA > noTsnTokenValueList[index].To)))
                                {
                                    string messageString = Help.GetMessageString("M_0x00040006_3");
                                    string xPath = Help.GetXPath(mauTypeItem);
                                    IXmlLineInfo xmlLine = mauTypeItem;
                                    Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040006_3");
                                }
                            }
                        }

                        const string tsnTasValues = @"21..26 29..30 47..53 56..58 79..83";
                        List<ValueListHelper.ValueRangeT> tsnTasTokenValueList;
                        ValueListHelper.NormalizeValueList(tsnTasValues, out tsnTasTokenValueList);

                        // _4: without TSN_Preemption, a Value inside the second set is reported.
                        // "TSN;TSN_TAS" with Value 22 skips _3 and matches 21..26 here. A Value in
                        // neither set, such as 60, passes both rules.
                        if ((!supportedFeaturesList.Contains("TSN_Preemption")))
                        {
                            for (int index = 0; index < tsnTasTokenValueList.Count; index++)
                            {
                                if ((valueA >= tsnTasTokenValueList[index].From) && (!(valueA > tsnTasTokenValueList[index].To)))
                                {
                                    string messageString = Help.GetMessageString("M_0x00040006_4");
                                    string xPath = Help.GetXPath(mauTypeItem);
                                    IXmlLineInfo xmlLine = mauTypeItem;
                                    Store.CreateAndAnnounceReport(ReportTypes.GsdrtError, xmlLine.LineNumber, xmlLine.LinePosition, messageString, xPath, ReportCategories.TypeSpecific, "0x00040006_4");
                                }
                            }
                        }
                    }
                }
            }

            // Always true; every finding is carried by the reports.
            return true; //Check only!
        }
        #endregion
    }
}
