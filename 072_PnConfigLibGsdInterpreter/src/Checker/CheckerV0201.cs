/*
 * Validates GSDML V2.1 device descriptions by building on the V2.0 checker. It registers more
 * check numbers, extends the element, token and value-list dictionaries that generic checks read,
 * overrides several inherited checks and adds the V2.1-specific ones. Each check selects nodes
 * from the loaded document Gsd with XPath or LINQ using the gsddef namespace manager Nsmgr, drops
 * nodes under Embedded, tests one rule, and announces findings through Store with line, position,
 * XPath and a check code such as 0x00011106_5. The Define* overrides must fill
 * AttributeTokenDictionary and AttributeValueListDictionary before CheckCn_0X000111A1 and
 * CheckCn_0X000111A4 run, because those checks read the dictionaries through the indexer with no
 * fallback. Many reports are issued only when Help.CheckSchemaVersion accepts the node for
 * SupportedGsdmlVersion, and virtual ReportType properties let a subclass change a report's
 * severity without rewriting the check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Globalization;
using System.Text.RegularExpressions;
using PnConfigLib.Gsd.Interpreter;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    /// <summary>
    /// The virtual checks, the virtual ReportType properties, IsConformanceClassDOnly and the two
    /// XPath properties are the points where a subclass can tighten or widen these rules.
    /// </summary>
    class CheckerV0201 : CheckerV0200
    {
        /// <summary>
        /// The base constructor runs first. Afterwards this checker records "V2.1", and the checks
        /// below compare nodes and the file-name version against that value through
        /// SupportedGsdmlVersion.
        /// </summary>
        public CheckerV0201() : base()
        {
            SetSupportedGsdmlVersion("V2.1");
        }

        /// <summary>
        /// Returns the XSD file name tied to this checker version.
        /// </summary>
        public override string GetSchemaFileName()
        {
            return "gsdml-deviceprofile-v2.1.xsd";
        }
        /// <summary>
        /// From this version on, reports of check 0x00010015 are raised to error level. The
        /// inherited check reads this property instead of using a fixed severity.
        /// </summary>
        protected override GSDI.ReportTypes ReportType_0X00010015
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }

        /// <summary>
        /// Check 0x00011109 may control dynamically the error level in derived versions. This is needed in moment in 
        /// which this check was introduced new in V2.2.
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X00011109
        {
            // Read by reports 0x00011109_1 and 0x00011109_3 in CheckCn_0X00011109. The
            // 0x00011109_2 report there stays a fixed warning.
            get { return GSDI.ReportTypes.GsdrtMinorError; }
        }


        /// <summary>
        /// Check 0x000111A0 may control dynamically the error level in derived versions. This is needed in moment in 
        /// which this check was introduced new in V2.2.
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X000111A0
        {
            // Severity of report 0x000111A0_1, which CheckCn_0X000111A0 issues when a DAP with a
            // parsed PNIO_Version of at least 2.31 offers no writeable IM records.
            get { return GSDI.ReportTypes.GsdrtMinorError; }
        }
        /// <summary>
        /// Check 0x000111A5 may control dynamically the error level in derived versions. This is needed in moment in 
        /// which this check was introduced new in V2.2.
        /// </summary>
        protected virtual GSDI.ReportTypes ReportType_0X000111A5
        {
            // Severity of report 0x000111A5_1, which CheckCn_0X000111A5 issues when the mapped
            // MAUType number is missing from the MAUTypes ranges.
            get { return GSDI.ReportTypes.GsdrtMinorError; }
        }

        /// <summary>
        /// Replaces the inherited value with the string F_MessageTrailer5Byte; inherited code reads
        /// this property instead of a literal.
        /// </summary>
        protected override string FMessageTrailer5Byte
        {
            get { return "F_MessageTrailer5Byte"; }
        }
        /// <summary>
        /// [xpath] Attributes that have tokens separated by semicolons
        /// Attributes MaintenanceAlarmState, AddressAssignment, SupportedRT_Classes and SupportedProtocols can have a list of multiple tokens. 
        /// These lists must not contain duplicates.
        /// </summary>
        protected virtual string AttributesWithTokenList
        {
            get
            {
                // XPath union of every attribute whose value is a semicolon-separated token list.
                // The union returns each attribute node once, even though //@MaintenanceAlarmState
                // also matches the ExtChannelDiagItem attribute. Every local name selected here
                // needs a key in AttributeTokenDictionary, because CheckCn_0X000111A1 looks up the
                // tokens with the dictionary indexer.
                string s = "//gsddef:ExtChannelDiagItem/@MaintenanceAlarmState" +
                " | //@MaintenanceAlarmState | //gsddef:DeviceAccessPointItem/@AddressAssignment" +
                " | //gsddef:InterfaceSubmoduleItem/@SupportedRT_Classes" +
                " | //gsddef:InterfaceSubmoduleItem/@SupportedProtocols" +
                " | //gsddef:InterfaceSubmoduleItem/@SupportedMibs | //gsddef:MediaRedundancy/@SupportedRole";
                return s;
            }
        }
        /// <summary>
        /// [xpath] Attributes with value lists that can be version dependant.
        /// Attributes MAUTypes and FiberOpticTypes have their value lists depending on PNIO version. 
        /// If the GSDML version is higher than the PNIO version these values need to be checked whether they appear in the value list of the previous PNIO version(s).
        /// </summary>
        protected virtual string AttributesWithValueList
        {
            get
            {
                // Both local names selected here must be keys in AttributeValueListDictionary.
                // CheckCn_0X000111A4 passes attribute.Name.LocalName unchanged to
                // CheckOneAttributeWithValueList, which indexes that dictionary.
                string s = "//gsddef:PortSubmoduleItem/@MAUTypes" +
                " | //gsddef:PortSubmoduleItem/@FiberOpticTypes";
                return s;
            }
        }

        #region Protected

        /// <summary>
        /// The base registration runs first, so this version's numbers are appended after all
        /// inherited ones. The method returns the base call's result, which the Add calls cannot
        /// change.
        /// </summary>
        protected override Boolean RegisterChecks()
        {
            Boolean done = true;

            done = base.RegisterChecks();

            // Guards against a base implementation that left the list unset, so the Add calls
            // below cannot hit a null list.
            if (Checks == null) Checks = new List<String>();

            // Registers CheckCn_0X00011101, which flags visible F_Block_ID parameters with an odd
            // default value when the record has no F_iPar_CRC.
            Checks.Add("0x00011101");

            // There must not be modules or subslots with no sub-elements.
            Checks.Add("0x00011104");

            Checks.Add("0x00011106");   // New Consistency check since V 2.1
            Checks.Add("0x00011107");	// New Consistency check since V 2.1
            Checks.Add("0x00011108");	// New Consistency check since V 2.1
            Checks.Add("0x00011109");    // New Consistency check since V 2.1

            Checks.Add("0x0001119A");	// New Consistency check since V 2.1
            Checks.Add("0x0001119B");	// New Consistency check since V 2.1
            Checks.Add("0x0001119C");	// New Consistency check since V 2.1
            Checks.Add("0x0001119D");	// New Consistency check since V 2.1
            Checks.Add("0x0001119E");	// New Consistency check since V 2.1

            Checks.Add("0x000111A0");  // V2.3 Writeable IM records must be supported if PNIO version is 2.31 or higher 
            Checks.Add("0x000111A1");  // V2.3 Filter token lists for unknown tokens 
            Checks.Add("0x000111A2");  // V2.3 API in ChannelDiagItem and ExtChannelDiagItem must be identical
            Checks.Add("0x000111A3");  // V2.3 API==0 is not allowed in ChannelDiagItem, ExtChannelDiagItem and UnitDiagItem
            Checks.Add("0x000111A4");  // V2.3 Check if @values of MAUTypes and FiberOpticTypes use supported values for DAP PNIO version 
            Checks.Add("0x000111A5");  // V2.3 MAUType must use a defined token in attribute MAUTypes in a set and this fit together to the defined range. Version 2.1 or higher need attribute MAUTypes             
            Checks.Add("0x000111A6");	// New Consistency check since V 2.1
            Checks.Add("0x000111A7");  // V2.3 ChannelMaintenance="QD" is only allowed if the ExtChannelDiagList is present.  
            Checks.Add("0x000111A8");  // V2.3 Check illegal characters against ASCII-printable

            // done still holds the base result; this override adds no failure path of its own.
            return done;
        }
        /// <summary>
        /// Defines  specific  for inherited checker
        /// </summary>
        protected override void DefineElementDescriptions()
        {
            // Base descriptions are defined first. The Add calls below throw if a base version
            // already registered one of these element names, and the += on DataItem requires that
            // the base added that key.
            base.DefineElementDescriptions();

            // ElementDescriptions is reached through the CheckerV0100 type, so it is a static
            // dictionary shared by every checker instance. Each value lists the attribute names
            // used to identify an element of that name in messages.
            CheckerV0100.ElementDescriptions.Add("SubmoduleItem", "ID");
            CheckerV0100.ElementDescriptions.Add("ProfileChannelDiagItem", "API,+ErrorType");
            CheckerV0100.ElementDescriptions.Add("ProfileExtChannelDiagItem", "API,+ErrorType");
            CheckerV0100.ElementDescriptions.Add("ProfileUnitDiagTypeItem", "API,+UserStructureIdentifier");
            CheckerV0100.ElementDescriptions.Add("SubmoduleItemRef", "SubmoduleItemTarget");
            CheckerV0100.ElementDescriptions.Add("SlotItem", "SlotNumber");
            CheckerV0100.ElementDescriptions.Add("SlotGroup", "SlotList");

            // Appends ",Id" to the existing DataItem entry instead of replacing it, so the
            // inherited attribute names stay in front.
            CheckerV0100.ElementDescriptions["DataItem"] += ",Id";
        }
        /// <summary>
        /// Derived classes may supplement their specific definitions
        /// </summary>
        protected override void DefineAttributeTokenDescriptions()
        {
            // Base token lists are registered first. Each Add below throws if the attribute name
            // is already a key.
            base.DefineAttributeTokenDescriptions();

            // Tokens accepted in MaintenanceAlarmState. CheckCn_0X000111A1 compares each
            // semicolon-separated token against this list.
            IList<String> valueList = new List<String>();
            valueList.Add("D");
            valueList.Add("MR");
            valueList.Add("MD");
            valueList.Add("QD");
            AttributeTokenDictionary.Add("MaintenanceAlarmState", valueList);

            // Tokens accepted in AddressAssignment, which the token-list XPath reads on
            // DeviceAccessPointItem.
            IList<String> valueList1 = new List<String>();
            valueList1.Add("DCP");
            valueList1.Add("DHCP");
            valueList1.Add("LOCAL");
            AttributeTokenDictionary.Add("AddressAssignment", valueList1);


            // Tokens accepted in SupportedRT_Classes. The RT class checks in this class test the
            // same spellings.
            IList<String> valueList2 = new List<String>();
            valueList2.Add("RT_CLASS_UDP");
            valueList2.Add("RT_CLASS_1");
            valueList2.Add("RT_CLASS_2");
            valueList2.Add("RT_CLASS_3");
            AttributeTokenDictionary.Add("SupportedRT_Classes", valueList2);

            // Tokens accepted in SupportedProtocols of an InterfaceSubmoduleItem.
            IList<String> valueList3 = new List<String>();
            valueList3.Add("SNMP");
            valueList3.Add("LLDP");
            AttributeTokenDictionary.Add("SupportedProtocols", valueList3);

            // SupportedMibs accepts a single known token; any other token is reported by
            // CheckCn_0X000111A1, depending on the file version.
            IList<String> valueList4 = new List<string>();
            valueList4.Add("MIB2");
            AttributeTokenDictionary.Add("SupportedMibs", valueList4);

            // Tokens accepted in SupportedRole of MediaRedundancy.
            IList<String> valueList5 = new List<string>();
            valueList5.Add("Manager");
            valueList5.Add("Client");
            AttributeTokenDictionary.Add("SupportedRole", valueList5);
        }

        protected override void DefineAttributeValueListDescriptions()
        {
            // Base value lists come first. The strings added here are parsed by
            // CheckOneAttributeWithValueList, which resolves the version markers they start with.
            base.DefineAttributeValueListDescriptions();

            // Default mandatory value list in GSDML V2.1 
            String opticTypes = "-v2.3 0 5 10..13 15..18 21..26 29..31 46 54";
            // Format: values separated by spaces and From..To ranges, optionally led by a marker
            // "-vX.Y" that names a newer list stored under "Name-vX.Y". If the port's PNIO version
            // is above the version read from "v2.3", MAUTypes is checked against "MAUTypes-v2.3".
            // Otherwise it is checked against the remainder "0 5 10..13 15..18 21..26 29..31 46
            // 54".
            AttributeValueListDictionary.Add("MAUTypes", opticTypes);
            String opticTypesV2Dot3 = "0 5 10..13 15..18 21..26 29..78";
            // Replacement list reached through the -v2.3 marker. It has no marker of its own, so
            // the lookup stops here; compared with the list above it accepts every value from 29
            // up to 78.
            AttributeValueListDictionary.Add("MAUTypes-v2.3", opticTypesV2Dot3);

            // Default mandatory value list in GSDML V 2.1
            String mautypes = "-v2.2 0..7 128..255";
            // FiberOpticTypes uses the same marker scheme. A PNIO version above the one read from
            // "v2.2" switches to the FiberOpticTypes-v2.2 list; otherwise "0..7 128..255" applies.
            AttributeValueListDictionary.Add("FiberOpticTypes", mautypes);
            // Add filters with from GSDML V 2.2 on new allowed values
            String mautypes2dot2 = "0..8 128..255";
            // The only difference from the list above is that value 8 is accepted.
            AttributeValueListDictionary.Add("FiberOpticTypes-v2.2", mautypes2dot2);

        }

        /// <summary>
        /// Returns the lowest PNIO_Version, as parsed by GetPnioVersion, among the DAPs that
        /// PortToDapDictionary links to this pluggable port submodule. The start value 100 lies
        /// above any real version. The result is 0 when the port has no entry or none of its DAPs
        /// carries PNIO_Version, and CheckOneAttributeWithValueList then falls back to the
        /// file-name version. Example: DAPs parsed as 2.2 and 2.31 give 2.2.
        /// </summary>
        private double FindMinPnioVersionForPluggablePortSubmodule(XElement portSubmoduleItem)
        {
            double minVersion = 100;
            bool versionFound = false;
            IList<XElement> refDapItems;
            if (PortToDapDictionary.TryGetValue(portSubmoduleItem, out refDapItems))
            {
                foreach (XElement refDapItem in refDapItems)
                {
                    // DAPs without PNIO_Version are skipped rather than counted as version 0.
                    if (!string.IsNullOrEmpty(Help.GetAttributeValueFromXElement(refDapItem, "PNIO_Version")))
                    {
                        versionFound = true;
                        double version = GetPnioVersion(Help.GetAttributeValueFromXElement(refDapItem, "PNIO_Version"));
                        if (version < minVersion) minVersion = version;
                    }
                }
            }
            // Without this reset the start value 100 would be returned and would select the newest
            // value lists.
            if (!versionFound) minVersion = 0;
            return minVersion;
        }

        // #cmt# Check CN 0x00010018: ErrorType values must be 0x9000 to 0x9FFF
        protected override Boolean CheckCn_0X00010018()
        {
            // The base check runs first and keeps its own reports; its return value is ignored.
            // Three passes follow. First, ProfileChannelDiagItem ErrorType range and uniqueness
            // per API. Second, ProfileExtChannelDiagItem range and uniqueness per API across the
            // whole document. Third, plain ExtChannelDiagItem ErrorType within 1..0x7FFF and
            // unique among siblings below each ProfileChannelDiagItem.
            base.CheckCn_0X00010018();

            // Check that user structure values are unique
            Dictionary<UInt32, UInt32> userStructureDictionary = null;
            // Vector I: all DiagItems
            IEnumerable<XElement> nodes1 = this.Gsd.XPathSelectElements("//gsddef:ChannelDiagList/gsddef:ProfileChannelDiagItem", Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes1, Nsmgr, this.Gsd);
            // The dictionary maps an ErrorType to the API of the first item seen with it, and
            // later items are compared only with that first item. Example: ErrorType 0x9001 with
            // API 0x3A00 on two items gives 0x00010018_3 on the second, while the same ErrorType
            // with two different APIs passes.
            foreach (XElement node in nodes1)
            {
                if (userStructureDictionary == null)
                    userStructureDictionary = new Dictionary<UInt32, UInt32>();

                // XmlConvert.ToUInt32 reads the attribute as xs:unsignedInt, meaning decimal
                // digits only; text in another notation throws a FormatException.
                UInt32 userStructureValue = XmlConvert.ToUInt32(Help.GetAttributeValueFromXElement(node, "ErrorType"));
                UInt32 APIValue = XmlConvert.ToUInt32(Help.GetAttributeValueFromXElement(node, "API"));
                IXmlLineInfo nodeLine = node.Attribute("ErrorType");
                // Profile error types must lie in 0x9000..0x9FFF inclusive, so 0x8FFF or 0xA000
                // fails. The severity comes from the overridable ReportType_0X000100181.
                if ((userStructureValue < 0x9000) || (userStructureValue > 0x9FFF))
                {
                    String message1 = String.Format(CultureInfo.InvariantCulture,
                        Help.GetMessageString("M_0x00010018_1"),
                        userStructureValue, (UInt32)0x9000, (UInt32)0x9FFF);

                    String xpathExpression = Help.GetXPath(node.Attribute("ErrorType"));
                    Store.CreateAndAnnounceReport(ReportType_0X000100181, nodeLine.LineNumber,
                        nodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010018_1");
                }
                UInt32 testAPIValue;
                // A range violation does not skip the uniqueness test, so one item can get both
                // reports.
                if (userStructureDictionary.TryGetValue(userStructureValue, out testAPIValue))
                {
                    if (testAPIValue == APIValue)
                    {
                        String message2 = String.Format(CultureInfo.InvariantCulture,
                            Help.GetMessageString("M_0x00010018_3"),
                            userStructureValue, APIValue);

                        String xpathExpression = Help.GetXPath(node.Attribute("ErrorType"));
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                            nodeLine.LinePosition, message2, xpathExpression, ReportCategories.TypeSpecific, "0x00010018_3");
                    }
                }
                else
                    userStructureDictionary.Add(userStructureValue, APIValue);
            }

            // Reset so that extended items are compared against their own table, not against the
            // channel-level ErrorTypes collected above.
            userStructureDictionary = null;
            IEnumerable<XElement> nodes2 = this.Gsd.XPathSelectElements("//gsddef:ChannelDiagList/gsddef:ChannelDiagItem | //gsddef:ChannelDiagList/gsddef:ProfileChannelDiagItem", Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes2, Nsmgr, this.Gsd);
            // Covers ProfileExtChannelDiagItems under both ChannelDiagItem and
            // ProfileChannelDiagItem. The dictionary is created once and shared by all parents, so
            // uniqueness here is document-wide.
            foreach (XElement node in nodes2)
            {
                IEnumerable<XElement> nodes = node.XPathSelectElements("./gsddef:ExtChannelDiagList/gsddef:ProfileExtChannelDiagItem", Nsmgr);
                foreach (XElement extNode in nodes)
                {
                    if (userStructureDictionary == null)
                        userStructureDictionary = new Dictionary<UInt32, UInt32>();

                    IXmlLineInfo extNodeLine = extNode.Attribute("ErrorType");
                    UInt32 userStructureValue = XmlConvert.ToUInt32(Help.GetAttributeValueFromXElement(extNode, "ErrorType"));
                    UInt32 APIValue = XmlConvert.ToUInt32(Help.GetAttributeValueFromXElement(extNode, "API"));
                    if ((userStructureValue < 0x9000) || (userStructureValue > 0x9FFF))
                    {
                        String message1 = String.Format(CultureInfo.InvariantCulture,
                            Help.GetMessageString("M_0x00010018_1"),
                            userStructureValue, (UInt32)0x9000, (UInt32)0x9FFF);

                        String xpathExpression = Help.GetXPath(extNode.Attribute("ErrorType"));
                        // Same range and same overridable severity as for the channel-level items.
                        Store.CreateAndAnnounceReport(ReportType_0X000100181, extNodeLine.LineNumber,
                            extNodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010018_1");
                    }
                    UInt32 testAPIValue;
                    if (userStructureDictionary.TryGetValue(userStructureValue, out testAPIValue))
                    {
                        if (testAPIValue == APIValue)
                        {
                            String message2 = String.Format(CultureInfo.InvariantCulture,
                                Help.GetMessageString("M_0x00010018_3"),
                                userStructureValue, APIValue);

                            String xpathExpression = Help.GetXPath(extNode.Attribute("ErrorType"));
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, extNodeLine.LineNumber,
                                extNodeLine.LinePosition, message2, xpathExpression, ReportCategories.TypeSpecific, "0x00010018_3");
                        }
                    }
                    else
                        userStructureDictionary.Add(userStructureValue, APIValue);
                }
            }
            // Third pass: only ProfileChannelDiagItem parents, and only their plain
            // ExtChannelDiagItem children.
            IEnumerable<XElement> nodes3 = this.Gsd.XPathSelectElements("//gsddef:ChannelDiagList/gsddef:ProfileChannelDiagItem", Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes3, Nsmgr, this.Gsd);
            foreach (XElement Node1 in nodes3)
            {
                IEnumerable<XElement> nodes = Node1.XPathSelectElements("./gsddef:ExtChannelDiagList/gsddef:ExtChannelDiagItem", Nsmgr);
                // A fresh list is built for each parent. Duplicates therefore count only among
                // siblings, and the API is not part of the key. Example: two ExtChannelDiagItems
                // with ErrorType 5 under one parent give 0x00010018_2; under two different parents
                // they give nothing.
                IList<UInt32> userStructureList = null;
                foreach (XElement extNode in nodes)
                {
                    if (userStructureList == null)
                        userStructureList = new List<UInt32>();

                    IXmlLineInfo extNodeLine = extNode.Attribute("ErrorType");
                    UInt32 userStructureValue = XmlConvert.ToUInt32(Help.GetAttributeValueFromXElement(extNode, "ErrorType"));

                    // Plain extended error types must lie in 1..0x7FFF. Unlike the profile ranges
                    // above, this range report is always an error.
                    if ((userStructureValue < 1) || (userStructureValue > 0x7FFF))
                    {
                        String message1 = String.Format(CultureInfo.InvariantCulture,
                            Help.GetMessageString("M_0x00010018_1"),
                            userStructureValue, 1, 0x7FFF);

                        String xpathExpression = Help.GetXPath(extNode.Attribute("ErrorType"));
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, extNodeLine.LineNumber,
                            extNodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010018_1");
                    }
                    if (userStructureList.Contains(userStructureValue))
                    {
                        String message2 = String.Format(CultureInfo.InvariantCulture,
                            Help.GetMessageString("M_0x00010018_2"),
                            userStructureValue);

                        String xpathExpression = Help.GetXPath(extNode.Attribute("ErrorType"));
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, extNodeLine.LineNumber,
                            extNodeLine.LinePosition, message2, xpathExpression, ReportCategories.TypeSpecific, "0x00010018_2");
                    }
                    else
                        userStructureList.Add(userStructureValue);
                }
            }

            // Always true; findings reach the caller only through Store.
            return true;
        }

        // #cmt# Check CN 0x00010019: UserStructureIdentifier values must be 0x9000 to 0x9FFF
        protected override Boolean CheckCn_0X00010019()
        {
            // Base checks run first. This override adds the range 0x9000..0x9FFF for
            // UserStructureIdentifier and requires identifiers to be unique per API among
            // ProfileUnitDiagTypeItems.
            base.CheckCn_0X00010019();

            //get the list of all ProfileUnitDiagTypeItems
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements("//gsddef:UnitDiagTypeList/gsddef:ProfileUnitDiagTypeItem", Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            // Key-Dictionary to detect non-unique UserStructure-Values
            // Value is the API-Value
            Dictionary<UInt32, UInt32> userStructureDictionary = null;

            // Same first-seen scheme as in CheckCn_0X00010018. The dictionary keeps the API of the
            // first item per identifier, and only a repeat of both identifier and API of that
            // first item is reported.
            foreach (XElement node in nodes)
            {
                if (userStructureDictionary == null)
                    userStructureDictionary = new Dictionary<UInt32, UInt32>();

                //get the UserStructureIdentifier-Attribut
                UInt32 userStructureValue = XmlConvert.ToUInt32(Help.GetAttributeValueFromXElement(node, "UserStructureIdentifier"));
                UInt32 APIValue = XmlConvert.ToUInt32(Help.GetAttributeValueFromXElement(node, "API"));

                // Example: UserStructureIdentifier 0x9100 passes; 0x1000 and 0xA000 are reported.
                if ((userStructureValue < 0x9000) || (userStructureValue > 0x9FFF))
                {
                    String message1 = String.Format(CultureInfo.InvariantCulture,
                        Help.GetMessageString("M_0x00010019_1"),
                        userStructureValue, (UInt32)0x9000, (UInt32)0x9FFF);

                    String xpathExpression = Help.GetXPath(node.Attribute("UserStructureIdentifier"));
                    IXmlLineInfo nodeLine = node.Attribute("UserStructureIdentifier");
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                        nodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010018_1");
                }

                UInt32 testAPIValue;
                if (userStructureDictionary.TryGetValue(userStructureValue, out testAPIValue))
                {
                    if (testAPIValue == APIValue)
                    {
                        String message2 = String.Format(CultureInfo.InvariantCulture,
                            Help.GetMessageString("M_0x00010019_3"),
                            userStructureValue, APIValue);

                        String xpathExpression = Help.GetXPath(node.Attribute("UserStructureIdentifier"));
                        IXmlLineInfo nodeLine = node.Attribute("UserStructureIdentifier");
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                            nodeLine.LinePosition, message2, xpathExpression, ReportCategories.TypeSpecific, "0x00010018_3");
                    }
                }
                else
                    userStructureDictionary.Add(userStructureValue, APIValue);
            }

            return true;
        }

        // #cmt# Check CN 0x00010102: IsochroneMode will be used, defined SubModules demand data exchange in IsochroneMode and InterfaceSubmodule doesn't support IsochroneMode
        protected override Boolean CheckCn_0X00010102()
        {
            // Never set to false; this method reports only through Store.
            Boolean doesSucceded = true;

            // include base functions, schema checks uniqueness of IDs
            base.CheckCn_0X00010102();

            //check is "Isochrone mode" enabled in any submodule?
            IEnumerable<XElement> nodes = Gsd.Descendants(NamespaceGsdDef + "SubmoduleItem").Where(x => x.Descendants(NamespaceGsdDef + "IsochroneMode").FirstOrDefault() != null);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);
            // Collects the whitespace-collapsed IDs of SubmoduleItems that have an IsochroneMode
            // descendant, keeping each ID once.
            List<String> IsochroneEnabledSubModuleItems = new List<String>();

            foreach (XElement SubmoduleItem in nodes)
            {
                XAttribute attributeId = SubmoduleItem.Attribute("ID");

                if (!IsochroneEnabledSubModuleItems.Contains(Help.CollapseWhitespace(attributeId.Value)))
                {
                    IsochroneEnabledSubModuleItems.Add(Help.CollapseWhitespace(attributeId.Value));
                }
            }

            // Without any isochrone-capable submodule nothing below can be reported, so the
            // interface scan is skipped.
            if (IsochroneEnabledSubModuleItems.Count > 0)
            {
                //get all InterfaceSubmoduleItem, which don't support "isochrone	mode"
                IEnumerable<XElement> InterfaceSubmoduleItems = Gsd.Descendants(NamespaceGsdDef + "InterfaceSubmoduleItem");
                // remove nodes under Embedded
                Help.RemoveXElementsUnderEmbedded(ref InterfaceSubmoduleItems, Nsmgr, this.Gsd);

                foreach (XElement interfaceSubmoduleItem in InterfaceSubmoduleItems)
                {
                    // Holds the IsochroneModeSupported text; an absent or empty value counts as
                    // false.
                    String rt_class = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "IsochroneModeSupported");
                    Boolean isochroneModeIsSupported = false;
                    if (!String.IsNullOrEmpty(rt_class))
                        isochroneModeIsSupported = XmlConvert.ToBoolean(rt_class);

                    String isochroneModeInRTClasses = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "IsochroneModeInRT_Classes");

                    // Only interfaces that support isochrone mode in neither form are examined.
                    // IsochroneModeInRT_Classes counts as absent when the helper returns an empty
                    // string.
                    if ((!isochroneModeIsSupported) && (isochroneModeInRTClasses == string.Empty))
                    {
                        Boolean containsIsochroneModeEnabledSubModule = false;

                        // The interface sits in a SystemDefinedSubmoduleList, so its grandparent
                        // is the DAP or module that owns it.
                        XElement DapNode = interfaceSubmoduleItem.Parent.Parent;
                        // Directly useable submodules of the owner are compared by collapsed
                        // target ID with the isochrone list.
                        IEnumerable<XAttribute> dapUseableSubModuleRefTargets = DapNode.Elements(NamespaceGsdDef + "UseableSubmodules").
                            Elements(NamespaceGsdDef + "SubmoduleItemRef").
                            Attributes("SubmoduleItemTarget");

                        foreach (XAttribute subModuleItemTarget in dapUseableSubModuleRefTargets)
                        {
                            if (IsochroneEnabledSubModuleItems.Contains(Help.CollapseWhitespace(subModuleItemTarget.Value)))
                            {
                                // Resolves the referenced SubmoduleItem so that its own
                                // IsochroneMode element can be read.
                                XElement tmpNodeList = Help.GetElementById(Gsd.Root,
                                    "//gsddef:SubmoduleList/gsddef:SubmoduleItem", "ID", subModuleItemTarget.Value, Nsmgr);

                                XElement tmpNode = tmpNodeList.Element(NamespaceGsdDef + "IsochroneMode");
                                if (tmpNode != null)
                                {
                                    string mode = Help.GetAttributeValueFromXElement(tmpNode, "IsochroneModeRequired");
                                    Boolean isochroneModeRequired = false;
                                    if (!String.IsNullOrEmpty(mode))
                                        isochroneModeRequired = XmlConvert.ToBoolean(mode);

                                    // A submodule that requires isochrone mode cannot run under an
                                    // interface without isochrone support, so an error is reported
                                    // on the owner.
                                    if (isochroneModeRequired == true)
                                    {
                                        // Report error
                                        String message1 = Help.GetMessageString("M_0x00010102_5");
                                        String xpathExpression = Help.GetXPath(DapNode);
                                        IXmlLineInfo nodeLine = DapNode;
                                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber, nodeLine.LinePosition,
                                            message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010102_5");
                                        // Removing the ID from the shared list means this
                                        // submodule is reported only for the first owner found. It
                                        // is then ignored for all later interfaces, including the
                                        // module scan below.
                                        IsochroneEnabledSubModuleItems.Remove(Help.CollapseWhitespace(subModuleItemTarget.Value));
                                    }
                                    else
                                    {
                                        // Optional isochrone support only sets the flag that can
                                        // lead to warning 0x00010102_6.
                                        containsIsochroneModeEnabledSubModule = true;
                                    }
                                }
                            }
                        }

                        // Submodules reachable through useable modules count only toward the
                        // warning; their IsochroneModeRequired value is not read.
                        IEnumerable<XAttribute> dapUseableModuleRefTargets;
                        dapUseableModuleRefTargets = DapNode.Elements(NamespaceGsdDef + "UseableModules").
                        Elements(NamespaceGsdDef + "ModuleItemRef").
                        Attributes("ModuleItemTarget");

                        foreach (XAttribute moduleItemTarget in dapUseableModuleRefTargets)
                        {
                            // Looks up each referenced module by ID so that its own useable
                            // submodule references can be scanned.
                            XElement moduleItemsTarget = Help.GetElementById(Gsd.Root, "//gsddef:ModuleList/gsddef:ModuleItem", "ID", moduleItemTarget.Value, Nsmgr);
                            IEnumerable<XAttribute> dapUseableSubModuleRefTargetsInModules = moduleItemsTarget.Elements(NamespaceGsdDef + "UseableSubmodules").Elements(NamespaceGsdDef + "SubmoduleItemRef").Attributes("SubmoduleItemTarget");
                            foreach (XAttribute subModuleItemTarget in dapUseableSubModuleRefTargetsInModules)
                            {
                                if (IsochroneEnabledSubModuleItems.Contains(Help.CollapseWhitespace(subModuleItemTarget.Value)))
                                {
                                    containsIsochroneModeEnabledSubModule = true;
                                }
                            }
                        }

                        // The warning needs both an isochrone-capable submodule reachable from the
                        // owner and an InterfaceSubmoduleItem in the owner's
                        // SystemDefinedSubmoduleList.
                        if (containsIsochroneModeEnabledSubModule)
                        {
                            XElement systemDefinedInterfaceSubmod = DapNode.XPathSelectElement("./gsddef:SystemDefinedSubmoduleList/gsddef:InterfaceSubmoduleItem", Nsmgr);
                            if (systemDefinedInterfaceSubmod != null)
                            {
                                // Report warning
                                String message1 = Help.GetMessageString("M_0x00010102_6");
                                String xpathExpression = Help.GetXPath(DapNode);
                                IXmlLineInfo nodeLine = DapNode;
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, nodeLine.LineNumber, nodeLine.LinePosition,
                                    message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010102_6");
                            }
                        }
                    }
                }
            }
            return doesSucceded;
        }

        // #cmt# Check CN 0x00010121: If at least one submodule supports the "sychronisation isochrone mode" at least one interface submodule or port submod
        protected override Boolean CheckCn_0X00010121()
        {
            //check is "Isochrone mode" enabled in any Module ?
            IEnumerable<XElement> moduleItemNodes = Gsd.Descendants(NamespaceGsdDef + "ModuleItem").Where(x => x.Descendants(NamespaceGsdDef + "IsochroneMode").FirstOrDefault() != null);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref moduleItemNodes, Nsmgr, this.Gsd);
            // This override does not call the base check. Collects the collapsed IDs of
            // ModuleItems with IsochroneMode anywhere below them, their virtual submodules
            // included, keeping each ID once.
            List<String> IsochroneEnabledModuleItems = new List<String>();

            foreach (XElement ModuleItem in moduleItemNodes)
            {
                XAttribute attributeId = ModuleItem.Attribute("ID");

                if (!IsochroneEnabledModuleItems.Contains(Help.CollapseWhitespace(attributeId.Value)))
                {
                    IsochroneEnabledModuleItems.Add(Help.CollapseWhitespace(attributeId.Value));
                }
            }

            //check is "Isochrone mode" enabled in any submodule?
            IEnumerable<XElement> submoduleItemNodes = Gsd.Descendants(NamespaceGsdDef + "SubmoduleItem").Where(x => x.Descendants(NamespaceGsdDef + "IsochroneMode").FirstOrDefault() != null);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref submoduleItemNodes, Nsmgr, this.Gsd);
            // The same collection for SubmoduleItems.
            List<String> IsochroneEnabledSubModuleItems = new List<String>();

            foreach (XElement SubmoduleItem in submoduleItemNodes)
            {
                XAttribute attributeId = SubmoduleItem.Attribute("ID");

                if (!IsochroneEnabledSubModuleItems.Contains(Help.CollapseWhitespace(attributeId.Value)))
                {
                    IsochroneEnabledSubModuleItems.Add(Help.CollapseWhitespace(attributeId.Value));
                }
            }

            //get all InterfaceSubmoduleItems
            IEnumerable<XElement> InterfaceSubmoduleItems = Gsd.Descendants(NamespaceGsdDef + "InterfaceSubmoduleItem");
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref InterfaceSubmoduleItems, Nsmgr, this.Gsd);

            // For every interface that supports isochrone mode in either form, some submodule
            // reachable from its owning DAP or module must carry IsochroneMode. Otherwise warning
            // 0x00010121_1 is reported on the owner.
            foreach (XElement interfaceSubmoduleItem in InterfaceSubmoduleItems)
            {
                String rt_class = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "IsochroneModeSupported");
                Boolean isochroneModeIsSupported = false;
                if (!String.IsNullOrEmpty(rt_class))
                    isochroneModeIsSupported = XmlConvert.ToBoolean(rt_class);

                String isochroneModeInRTClasses = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "IsochroneModeInRT_Classes");
                // The opposite condition to CheckCn_0X00010102: only interfaces that do support
                // isochrone mode are examined here.
                if (isochroneModeIsSupported || isochroneModeInRTClasses != String.Empty)
                {
                    Boolean containsIsochroneModeEnabledSubModule = false;

                    XElement DapNode = interfaceSubmoduleItem.Parent.Parent;
                    string xPath = String.Format("./gsddef:VirtualSubmoduleList/gsddef:VirtualSubmoduleItem/gsddef:IsochroneMode");
                    // First search: the owner's own virtual submodules.
                    List<XElement> isochroneMode = DapNode.XPathSelectElements(xPath, Nsmgr).ToList();
                    if (isochroneMode.Count > 0)
                        containsIsochroneModeEnabledSubModule = true;

                    if (!containsIsochroneModeEnabledSubModule)
                    {
                        // Second search: directly useable submodules. The first hit ends the scan.
                        xPath = String.Format("./gsddef:UseableSubmodules/gsddef:SubmoduleItemRef/@SubmoduleItemTarget");
                        IEnumerable<XAttribute> submoduleItemTargets = ((System.Collections.IEnumerable)DapNode.XPathEvaluate(xPath, Nsmgr)).Cast<XAttribute>();

                        foreach (XAttribute submoduleItemTarget in submoduleItemTargets)
                        {
                            if (IsochroneEnabledSubModuleItems.Contains(Help.CollapseWhitespace(submoduleItemTarget.Value)))
                            {
                                containsIsochroneModeEnabledSubModule = true;
                                break;
                            }
                        }
                    }

                    if (!containsIsochroneModeEnabledSubModule)
                    {
                        // Third search, for each useable module: the module itself in the
                        // isochrone list, then its useable submodules, then its virtual
                        // submodules.
                        xPath = String.Format("./gsddef:UseableModules/gsddef:ModuleItemRef/@ModuleItemTarget");
                        IEnumerable<XAttribute> moduleItemTargets = ((System.Collections.IEnumerable)DapNode.XPathEvaluate(xPath, Nsmgr)).Cast<XAttribute>();

                        foreach (XAttribute moduleItemTarget in moduleItemTargets)
                        {
                            // A module ID in this list already means that IsochroneMode exists
                            // somewhere below that module.
                            if (IsochroneEnabledModuleItems.Contains(Help.CollapseWhitespace(moduleItemTarget.Value)))
                            {
                                containsIsochroneModeEnabledSubModule = true;
                                break;
                            }

                            // Resolves the module so that its own useable submodule references can
                            // be matched against the submodule list.
                            XElement tmpNodeList = Help.GetElementById(Gsd.Root, "//gsddef:ModuleList/gsddef:ModuleItem", "ID", moduleItemTarget.Value, Nsmgr);
                            xPath = String.Format("./gsddef:UseableSubmodules/gsddef:SubmoduleItemRef/@SubmoduleItemTarget", moduleItemTarget.Value);
                            IEnumerable<XAttribute> submoduleItemTargets = ((System.Collections.IEnumerable)tmpNodeList.XPathEvaluate(xPath, Nsmgr)).Cast<XAttribute>();
                            foreach (XAttribute submoduleItemTarget in submoduleItemTargets)
                            {
                                if (IsochroneEnabledSubModuleItems.Contains(Help.CollapseWhitespace(submoduleItemTarget.Value)))
                                {
                                    containsIsochroneModeEnabledSubModule = true;
                                    break;
                                }
                            }

                            if (!containsIsochroneModeEnabledSubModule)
                            {
                                // Last resort for this module: an IsochroneMode on one of its
                                // virtual submodules.
                                XElement moduleItemsTarget = Help.GetElementById(Gsd.Root, "//gsddef:ModuleList/gsddef:ModuleItem", "ID", moduleItemTarget.Value, Nsmgr);
                                xPath = String.Format("./gsddef:VirtualSubmoduleList/gsddef:VirtualSubmoduleItem/gsddef:IsochroneMode");
                                isochroneMode = moduleItemsTarget.XPathSelectElements(xPath, Nsmgr).ToList();
                                if (isochroneMode.Count > 0)
                                {
                                    containsIsochroneModeEnabledSubModule = true;
                                    break;
                                }
                            }
                        }
                    }

                    // The flag is still false only when none of the three searches found a hit.
                    if (!containsIsochroneModeEnabledSubModule)
                    {
                        // Report warning
                        String message1 = Help.GetMessageString("M_0x00010121_1");
                        String xpathExpression = Help.GetXPath(DapNode);
                        IXmlLineInfo nodeLine = DapNode;
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, nodeLine.LineNumber, nodeLine.LinePosition,
                            message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010121_1");
                    }
                }
            }
            return true;
        }

        // #cmt# [V2.1] Check CN 0x00011101: check if F_Block_ID Default Value is even
        protected virtual Boolean CheckCn_0X00011101()
        {
            // look at all F_Block_ID with an odd default value and no F_iPar_CRC
            String xpathExpression = "//gsddef:RecordDataList/gsddef:F_ParameterRecordDataItem[count(./gsddef:F_iPar_CRC)=0]/gsddef:F_Block_ID[@DefaultValue mod 2 >0]";

            // The XPath does most of the filtering, using XPath 1.0 arithmetic. DefaultValue 3
            // gives 3 mod 2 = 1 > 0 and is selected; 4 gives 0 and is not. A missing DefaultValue
            // gives NaN, which compares false, so it is not selected either.
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(xpathExpression, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            // for each
            foreach (XElement node in nodes)
            {
                // if not visible - could be false or omitted
                Boolean visible = true;
                // Visible defaults to true when the attribute is absent; only an explicit false
                // excludes the parameter from this check.
                String visibleString = Help.GetAttributeValueFromXElement(node, "Visible");

                if (!String.IsNullOrEmpty(visibleString))
                    visible = XmlConvert.ToBoolean(visibleString);

                if (visible) {
                    // The minor error is raised only when Help.CheckSchemaVersion accepts the
                    // F_Block_ID element for this checker's version.
                    if (Help.CheckSchemaVersion(node, SupportedGsdmlVersion))
                    {
                        // insert as minor error
                        String message = Help.GetMessageString("M_0x00011101_1");
                        String xpath = Help.GetXPath(node);
                        IXmlLineInfo nodeLine = node;
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtMinorError, nodeLine.LineNumber, nodeLine.LinePosition,
                            message, xpath, ReportCategories.TypeSpecific, "0x00011101_1");
                    }
                }
            }
            return true;
        }

        // #cmt# [V2.1] Check that DAPs and modules contain at least one of VirtualSubmoduleList, SystemDefinedSubmoduleList or UseableSubmodules
        protected virtual Boolean CheckCn_0X00011104()
        {
            Boolean doesSucceded = true;

            // Selects DAPs that have none of the three submodule containers. These are reported as
            // errors without a schema-version gate.
            String xpathExpression = "//gsddef:DeviceAccessPointItem[not(./gsddef:VirtualSubmoduleList) and not(./gsddef:SystemDefinedSubmoduleList) and not(./gsddef:UseableSubmodules)]";
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(xpathExpression, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            foreach (XElement node in nodes)
            {
                String message = Help.GetMessageString("M_0x00011104_1");
                String xpath = Help.GetXPath(node);
                IXmlLineInfo nodeLine = node;

                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                    nodeLine.LinePosition, message, xpath, ReportCategories.TypeSpecific, "0x00011104_1");
            }

            // The same test for modules, but here each report is gated by Help.CheckSchemaVersion.
            xpathExpression = "//gsddef:ModuleItem[not(./gsddef:VirtualSubmoduleList) and not(./gsddef:SystemDefinedSubmoduleList) and not(./gsddef:UseableSubmodules)]";

            nodes = this.Gsd.XPathSelectElements(xpathExpression, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            foreach (XElement node in nodes)
            {
                if (Help.CheckSchemaVersion(node, SupportedGsdmlVersion))
                {
                    String message = Help.GetMessageString("M_0x00011104_2");
                    String xpath = Help.GetXPath(node);
                    IXmlLineInfo nodeLine = node;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError,
                        nodeLine.LineNumber, nodeLine.LinePosition,
                        message, xpath, ReportCategories.TypeSpecific, "0x00011104_2");
                }
            }

            return doesSucceded;
        }

        protected virtual void CheckAssignContentAgainstDataTypeFloat(XElement node, String svaluegsdid,
            String sdatatype, uint bitlength,
            ref List<float> nlcontentFloat32, ref List<double> nlcontentFloat64, ref IList<String> errList)
        {
            Boolean valueXceedsLimits = false;

            // check if valueGsdId is invalid
            if (!String.IsNullOrEmpty(svaluegsdid))
            {
                // get the referenced valueSet
                XElement valueSet;
                // TryGetValue leaves valueSet null when the ID is not a key, which leads to the
                // early return.
                ValueItems.TryGetValue(svaluegsdid, out valueSet);
                if (valueSet == null) return;
                IEnumerable<XAttribute> szcontent = ((System.Collections.IEnumerable)valueSet.XPathEvaluate("./gsddef:Assignments/gsddef:Assign/@Content", Nsmgr)).Cast<XAttribute>();
                // Float32, E2, C4 and Unipolar2.16 are collected as float; any other type reaching
                // this method, which from CheckNumericDataTypes is only Float64, is collected as
                // double. Every float helper here uses the same four names to choose its branch,
                // so they all agree on which list holds the data.
                if (sdatatype == "Float32" || sdatatype == "E2" || sdatatype == "C4" || sdatatype == "Unipolar2.16")
                {
                    foreach (XAttribute content in szcontent)
                    {
                        Object dvaluecontent = Help.GetValueByDataType(content.Value, sdatatype, bitlength, out valueXceedsLimits);
                        // A null result means the Content text could not be converted for this
                        // type and bit length. The out flag valueXceedsLimits is not examined.
                        if (dvaluecontent == null)
                        {
                            // check for overflow
                            String xpath = Help.GetXPath(content);
                            IXmlLineInfo contentLine = content;
                            String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_7"), svaluegsdid, content.Value, sdatatype);

                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, contentLine.LineNumber, contentLine.LinePosition,
                                tempMessage, xpath, ReportCategories.TypeSpecific, "0x00010022_7");
                            errList.Add("e" + "0x00010022_7" + tempMessage);
                        }
                        else
                            nlcontentFloat32.Add(Convert.ToSingle(dvaluecontent));
                    }
                    // sort the values
                    nlcontentFloat32.Sort();
                }
                else
                {
                    foreach (XAttribute content in szcontent)
                    {
                        Object dvaluecontent = Help.GetValueByDataType(content.Value, sdatatype, bitlength, out valueXceedsLimits);
                        if (dvaluecontent == null)
                        {
                            // check for overflow
                            String xpath = Help.GetXPath(content);
                            IXmlLineInfo contentLine = content;
                            String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_7"), svaluegsdid, content.Value, sdatatype);

                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, contentLine.LineNumber, contentLine.LinePosition,
                                tempMessage, xpath, ReportCategories.TypeSpecific, "0x00010022_7");
                            errList.Add("e" + "0x00010022_7" + tempMessage);
                        }
                        else
                            nlcontentFloat64.Add(Convert.ToDouble(dvaluecontent));
                    }
                    // sort the values
                    nlcontentFloat64.Sort();
                }
            }
        }

        /// <summary>
        /// Converts the From bound of every normalized AllowedValues range, and the To bound when
        /// it differs, back to text with XmlConvert.ToString and through Help.GetValueByDataType. A
        /// null result is reported as 0x00010022_5. Only the list for the type's family is read;
        /// the caller leaves the other list null.
        /// </summary>
        protected virtual void CheckAllowedValuesAgainstDataTypeFloat(XElement node,
            List<ValueListHelper.Float32ValueRangeT> allowedValueListFloat32,
            List<ValueListHelper.Float64ValueRangeT> allowedValueListFloat64,
            String sdatatype, uint bitlength, ref IList<String> errList)
        {
            // Every report of this method points at the AllowedValues attribute, not at the single
            // value that failed.
            IXmlLineInfo lineInfo = node.Attribute("AllowedValues");

            Boolean valueXceedsLimits = false;
            if (sdatatype == "Float32" || sdatatype == "E2" || sdatatype == "C4" || sdatatype == "Unipolar2.16")
            {
                for (int i = 0; i < allowedValueListFloat32.Count; i++)
                {
                    Object dVal = Help.GetValueByDataType(XmlConvert.ToString(allowedValueListFloat32[i].From), sdatatype, bitlength, out valueXceedsLimits);
                    if (dVal == null)
                    {
                        // check for overflow
                        String xpath = Help.GetXPath(node.Attribute("AllowedValues"));
                        String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_5"),
                            allowedValueListFloat32[i].From, sdatatype);

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition,
                            tempMessage, xpath, ReportCategories.TypeSpecific, "0x00010022_5");
                        errList.Add("e" + "0x00010022_5" + tempMessage);
                    }
                    else
                        if (allowedValueListFloat32[i].From != allowedValueListFloat32[i].To)
                        {
                            dVal = Help.GetValueByDataType(XmlConvert.ToString(allowedValueListFloat32[i].To), sdatatype, bitlength, out valueXceedsLimits);
                            if (dVal == null)
                            {
                                // check for overflow
                                String xpath = Help.GetXPath(node.Attribute("AllowedValues"));
                                String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_5"),
                                    allowedValueListFloat32[i].To, sdatatype);

                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition,
                                    tempMessage, xpath, ReportCategories.TypeSpecific, "0x00010022_5");
                                errList.Add("e" + "0x00010022_5" + tempMessage);
                            }
                        }
                }
            }
            else
            {
                for (int i = 0; i < allowedValueListFloat64.Count; i++)
                {
                    Object dVal = Help.GetValueByDataType(XmlConvert.ToString(allowedValueListFloat64[i].From), sdatatype, bitlength, out valueXceedsLimits);
                    if (dVal == null)
                    {
                        // check for overflow
                        String xpath = Help.GetXPath(node.Attribute("AllowedValues"));
                        String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_5"),
                            allowedValueListFloat64[i].From, sdatatype);

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition,
                                tempMessage, xpath, ReportCategories.TypeSpecific, "0x00010022_5");
                        errList.Add("e" + "0x00010022_5" + tempMessage);
                    }
                    else
                        if (allowedValueListFloat64[i].From != allowedValueListFloat64[i].To)
                        {
                            dVal = Help.GetValueByDataType(XmlConvert.ToString(allowedValueListFloat64[i].To), sdatatype, bitlength, out valueXceedsLimits);
                            if (dVal == null)
                            {
                                // check for overflow
                                String xpath = Help.GetXPath(node.Attribute("AllowedValues"));
                                String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_5"),
                                    allowedValueListFloat64[i].To, sdatatype);

                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition,
                                        tempMessage, xpath, ReportCategories.TypeSpecific, "0x00010022_5");
                                errList.Add("e" + "0x00010022_5" + tempMessage);
                            }
                        }
                }
            }
        }

        protected virtual void CheckDefaultValueAgainstAssignContentFloat(XElement node,
            String sdefaultvalue, Object defaultvalue, String sdatatype,
            List<float> nlcontentFloat32, List<double> nlcontentFloat64, ref IList<String> errList)
        {
            Boolean defValueFoundInAssignments = false;
            if (defaultvalue != null)
            {
                if (sdatatype == "Float32" || sdatatype == "E2" || sdatatype == "C4" || sdatatype == "Unipolar2.16")
                {
                    if ((nlcontentFloat32 != null) && (nlcontentFloat32.Count > 0) &&
                        (!nlcontentFloat32.Contains(Convert.ToSingle(defaultvalue))))
                    {
                        defValueFoundInAssignments = true;
                    }
                }
                else
                {
                    if ((nlcontentFloat64 != null) && (nlcontentFloat64.Count > 0) &&
                        (!nlcontentFloat64.Contains(Convert.ToDouble(defaultvalue))))
                    {
                        defValueFoundInAssignments = true;
                    }
                }
            }

            if (defValueFoundInAssignments)
            {
                String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_8"), sdefaultvalue);
                String xpath = Help.GetXPath(node.Attribute("DefaultValue"));

                IXmlLineInfo nodeLine = node.Attribute("DefaultValue");
                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber, nodeLine.LinePosition,
                    tempMessage, xpath, ReportCategories.TypeSpecific, "0x00010022_8");
                errList.Add("e" + "0x00010022_8" + tempMessage);
            }
        }

        /// <summary>
        /// When Assignments exist, every AllowedValues entry must be a single value, and each range
        /// gives 0x00010022_b in the PlugRules category. Its From must also be among the Assign
        /// contents, otherwise 0x00010022_9. Example: Assign contents 1 and 2 with AllowedValues "1
        /// 3..4" give _b for 3..4 and _9 for 3. An empty Assign list means no reports.
        /// </summary>
        protected virtual void CheckAllowedValuesAgainstAssignContentFloat(XElement node, String sdatatype,
            List<ValueListHelper.Float32ValueRangeT> allowedValueListFloat32,
            List<ValueListHelper.Float64ValueRangeT> allowedValueListFloat64,
            List<float> nlcontentFloat32, List<double> nlcontentFloat64, ref IList<String> errList)
        {
            IXmlLineInfo lineInfo = node.Attribute("AllowedValues");
            if (sdatatype == "Float32" || sdatatype == "E2" || sdatatype == "C4" || sdatatype == "Unipolar2.16")
            {
                // if Assignments is present
                if (nlcontentFloat32.Count > 0)
                {
                    for (int i = 0; i < allowedValueListFloat32.Count; i++)
                    {
                        if (allowedValueListFloat32[i].From != allowedValueListFloat32[i].To)
                        {
                            // check for range -> forbidden here
                            String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_b"),
                                allowedValueListFloat32[i].From, allowedValueListFloat32[i].To);
                            String xpath = Help.GetXPath(node.Attribute("AllowedValues"));
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition,
                                tempMessage, xpath, ReportCategories.PlugRules, "0x00010022_b");
                            errList.Add("e" + "0x00010022_b" + tempMessage);
                        }
                        if (!nlcontentFloat32.Contains(allowedValueListFloat32[i].From))
                        {
                            //insert as an error
                            String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_9"),
                                allowedValueListFloat32[i].From);
                            String xpath = Help.GetXPath(node.Attribute("AllowedValues"));
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition,
                                tempMessage, xpath, ReportCategories.TypeSpecific, "0x00010022_9");
                            errList.Add("e" + "0x00010022_9" + tempMessage);
                        }
                    }
                }
            }
            else
            {
                // if Assignments is present
                if (nlcontentFloat64.Count > 0)
                {
                    for (int i = 0; i < allowedValueListFloat64.Count; i++)
                    {
                        if (allowedValueListFloat64[i].From != allowedValueListFloat64[i].To)
                        {
                            // check for range -> forbidden here
                            String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_b"),
                                allowedValueListFloat64[i].From, allowedValueListFloat64[i].To);
                            String xpath = Help.GetXPath(node.Attribute("AllowedValues"));
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition,
                                tempMessage, xpath, ReportCategories.PlugRules, "0x00010022_b");
                            errList.Add("e" + "0x00010022_b" + tempMessage);
                        }
                        if (!nlcontentFloat64.Contains(allowedValueListFloat64[i].From))
                        {
                            //insert as an error
                            String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_9"),
                                allowedValueListFloat64[i].From);
                            String xpath = Help.GetXPath(node.Attribute("AllowedValues"));
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition,
                                tempMessage, xpath, ReportCategories.TypeSpecific, "0x00010022_9");
                            errList.Add("e" + "0x00010022_9" + tempMessage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overload that checks a parsed default value against the AllowedValues ranges instead of
        /// the Assign contents. It returns early when there is no parsed default or no
        /// AllowedValues entry for the type's family. Example: AllowedValues "0..1.5 3" with
        /// default 2 matches no range and gives 0x00010022_a, whose message quotes the raw
        /// AllowedValues text.
        /// </summary>
        protected virtual void CheckDefaultValueAgainstAssignContentFloat(XElement node, String sdatatype,
            String sdefaultvalue, Object defaultvalue,
            List<ValueListHelper.Float32ValueRangeT> allowedValueListFloat32,
            List<ValueListHelper.Float64ValueRangeT> allowedValueListFloat64, ref IList<String> errList)
        {
            if (defaultvalue == null)
                return;
            Boolean valueInValueList = false;
            if (sdatatype == "Float32" || sdatatype == "E2" || sdatatype == "C4" || sdatatype == "Unipolar2.16")
            {
                if (allowedValueListFloat32.Count > 0) // if AllowedValues-ValueList is present
                {
                    for (int i = 0; i < allowedValueListFloat32.Count; i++)
                    {
                        // Both bounds are inclusive, so a default equal to From or To matches.
                        if ((Convert.ToSingle(defaultvalue) >= allowedValueListFloat32[i].From) &&
                            (Convert.ToSingle(defaultvalue) <= allowedValueListFloat32[i].To))
                        {
                            valueInValueList = true;
                            break;
                        }
                    }
                }
                else
                    return;
            }
            else
            {
                if (allowedValueListFloat64.Count > 0) // if AllowedValues-ValueList is present
                {
                    for (int i = 0; i < allowedValueListFloat64.Count; i++)
                    {
                        if ((Convert.ToDouble(defaultvalue) >= allowedValueListFloat64[i].From) &&
                            (Convert.ToDouble(defaultvalue) <= allowedValueListFloat64[i].To))
                        {
                            valueInValueList = true;
                            break;
                        }
                    }
                }
                else
                    return;
            }
            if (!valueInValueList)
            {
                String tempMessage = String.Format(Help.GetMessageString("M_0x00010022_a"),
                    sdefaultvalue, Help.GetAttributeValueFromXElement(node, "AllowedValues"));
                String xpath = Help.GetXPath(node.Attribute("DefaultValue"));

                IXmlLineInfo lineN = node.Attribute("DefaultValue");
                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError,
                    lineN.LineNumber, lineN.LinePosition,
                    tempMessage, xpath, ReportCategories.TypeSpecific, "0x00010022_a");
                errList.Add("e" + "0x00010022_a" + tempMessage);
            }
        }

        /// <summary>
        /// Sends numeric parameter checks to a float, signed or unsigned family according to
        /// DataType. Each family runs the same six steps in a fixed order: default against type,
        /// Assign contents against type, AllowedValues against type, default against Assignments,
        /// AllowedValues against Assignments, and default against AllowedValues. The Assign step
        /// fills the content list that steps four and five read, so it must stay before them.
        /// </summary>
        protected override void CheckNumericDataTypes(XElement node, ref IList<String> errList)
        {
            String sdatatype = Help.GetAttributeValueFromXElement(node, "DataType");
            String svaluegsdid = Help.GetAttributeValueFromXElement(node, "ValueItemTarget");
            // get BitLength
            uint bitlength = 1;
            // BitLength stays 1 when the attribute is absent, and this value is passed to every
            // conversion in the steps below.
            String sbitlength = Help.GetAttributeValueFromXElement(node, "BitLength");
            // XmlConvert.ToUInt32 accepts only decimal text; for example "4" gives 4.
            if (!String.IsNullOrEmpty(sbitlength)) bitlength = XmlConvert.ToUInt32(sbitlength);

            // extract values
            Boolean valueXceedsLimits = false;
            XAttribute xadefaultvalue = node.Attribute("DefaultValue");
            // note: a default value may be omitted even if schema requiredness for DefaultValue attribute is true. 
            // As currently the XMLModel fills in corresponding defaults this may happen even with
            // a GSDML editor.
            String sdefaultvalue = null;
            Object defaultvalue = null;
            // defaultvalue stays null both when DefaultValue is absent and when its conversion
            // fails. In either case the later steps skip the default comparisons.
            if (xadefaultvalue != null)
            {
                sdefaultvalue = xadefaultvalue.Value;
                // The out flag valueXceedsLimits is not read after this call; a failed conversion
                // shows up only as a null result.
                defaultvalue = Help.GetValueByDataType(sdefaultvalue, sdatatype, bitlength, out valueXceedsLimits);
            }
            XAttribute xaallowedvalues = node.Attribute("AllowedValues");

            // Float64, Float32, E2, C4 and Unipolar2.16 form the float family, and the listed
            // integer names form the signed family. Every other DataType, unknown names included,
            // goes to the unsigned branch.
            switch (sdatatype)
            {
                //Float32
                case "Float32":
                case "Float64":
                case "E2":
                case "C4":
                case "Unipolar2.16":
                    {
                        List<ValueListHelper.Float32ValueRangeT> allowedValueListFloat32 = null;
                        List<ValueListHelper.Float64ValueRangeT> allowedValueListFloat64 = null;
                        // Only one of the two range lists is built and the other stays null. The
                        // float helpers choose their branch by the same type names, so they read
                        // only the list that exists.
                        if (sdatatype == "Float64")
                            allowedValueListFloat64 = this.ValueListHelper.NormalizeValueListFloat64(
                                xaallowedvalues, Store);
                        else
                            allowedValueListFloat32 = this.ValueListHelper.NormalizeValueListFloat32(
                                xaallowedvalues, Store);

                        // Both content lists start empty even though only one gets filled; the
                        // unused one is never read.
                        List<float> nlcontentFloat32 = new List<float>();
                        List<double> nlcontentFloat64 = new List<double>();

                        // check for format conflicts between DefaultValue and DataType
                        CheckDefaultValueAgainstDataType(node, sdefaultvalue, defaultvalue, sdatatype, bitlength, ref errList);

                        // check for valueXceedes and valueGsdId
                        CheckAssignContentAgainstDataTypeFloat(
                            node, svaluegsdid, sdatatype, bitlength,
                            ref nlcontentFloat32, ref nlcontentFloat64, ref errList);

                        // check for format conflicts between Allowed Values and DataType
                        CheckAllowedValuesAgainstDataTypeFloat(
                            node, allowedValueListFloat32, allowedValueListFloat64,
                            sdatatype, bitlength, ref errList);

                        // check for default value in Assignments if Assignments is present
                        CheckDefaultValueAgainstAssignContentFloat(
                            node, sdefaultvalue, defaultvalue, sdatatype,
                            nlcontentFloat32, nlcontentFloat64, ref errList);

                        // check for Allowed Values in Assignments if Assignments is present
                        CheckAllowedValuesAgainstAssignContentFloat(
                            node, sdatatype, allowedValueListFloat32, allowedValueListFloat64,
                            nlcontentFloat32, nlcontentFloat64, ref errList);

                        // check for default value in Allowed Values or Range if Allowed Values or Range is present
                        CheckDefaultValueAgainstAssignContentFloat(
                            node, sdatatype, sdefaultvalue, defaultvalue,
                            allowedValueListFloat32, allowedValueListFloat64, ref errList);
                    }
                    break;

                //ALL SIGNED DATATYPES
                case "Integer8":
                case "Integer16":
                case "N2":
                case "X2":
                case "Integer32":
                case "N4":
                case "X4":
                case "Integer64":
                    {
                        // AllowedValues are normalized as signed 64-bit ranges, and all signed
                        // types share this width whatever their BitLength.
                        List<ValueListHelper.Int64ValueRangeT> allowedValuesList =
                           this.ValueListHelper.NormalizeValueListInt64(xaallowedvalues, Store);

                        // Filled by the Assign step and then read by the two Assign comparisons
                        // that follow it.
                        List<Int64> nlcontentInt64 = new List<Int64>();

                        // check for format conflicts between DefaultValue and DataType
                        CheckDefaultValueAgainstDataType(node, sdefaultvalue, defaultvalue, sdatatype, bitlength, ref errList);

                        // check for valueXceedes and valueGsdId
                        CheckAssignContentAgainstDataTypeInt64(node, svaluegsdid, sdatatype, bitlength,
                            ref nlcontentInt64, ref errList);

                        // check for format conflicts between Allowed Values and DataType
                        CheckAllowedValuesAgainstDataTypeInt64(node, allowedValuesList, sdatatype,
                            bitlength, ref errList);

                        // check for default value in Assignments if Assignments is present
                        CheckDefaultValueAgainstAssignContentInt64(node, sdefaultvalue, defaultvalue, nlcontentInt64, ref errList);

                        // check for Allowed Values in Assignments if Assignments is present
                        CheckAllowedValuesAgainstAssignContentInt64(node, allowedValuesList, nlcontentInt64, ref errList);

                        // check for default value in Allowed Values or Range if Allowed Values or Range is present
                        CheckDefaultValueAgainstAllowedValuesInt64(node, sdefaultvalue, defaultvalue, allowedValuesList, ref errList);
                    }

                    break;
                default:
                    {
                        //ALL UNSIGNED DATATYPES
                        List<ValueListHelper.UInt64ValueRangeT> allowedValuesList = this.ValueListHelper.NormalizeValueListUInt64(
                            xaallowedvalues, Store);

                        // Unsigned family: the ranges and Assign contents are held as 64-bit
                        // unsigned values, in the same step order as the other families.
                        List<ulong> nlcontentUInt64 = new List<ulong>();

                        // check for format conflicts between DefaultValue and DataType
                        CheckDefaultValueAgainstDataType(node, sdefaultvalue, defaultvalue, sdatatype, bitlength, ref errList);

                        // check for valueXceedes and valueGsdId
                        CheckAssignContentAgainstDataTypeUInt64(node, svaluegsdid, sdatatype,
                            bitlength, ref nlcontentUInt64, ref errList);

                        // check for format conflicts between Allowed Values and DataType
                        CheckAllowedValuesAgainstDataTypeUInt64(node, allowedValuesList, sdatatype,
                           bitlength, ref errList);

                        // check for default value in Assignments if Assignments is present
                        CheckDefaultValueAgainstAssignContentUInt64(node, sdefaultvalue, defaultvalue,
                            nlcontentUInt64, ref errList);

                        // check for Allowed Values in Assignments if Assignments is present
                        CheckAllowedValuesAgainstAssignContentUInt64(node, allowedValuesList,
                            nlcontentUInt64, ref errList);

                        // check for default value in Allowed Values or Range if Allowed Values or Range is present
                        CheckDefaultValueAgainstAllowedValuesUInt64(node, sdefaultvalue, defaultvalue,
                            allowedValuesList, ref errList);

                        break;
                    }
            }
        }

        // #cmt# Check CN 0x00010027: Length and DefaultValue of Ref elements with length dependent data types
        protected override Boolean CheckCn_0X00010027()
        {
            // check for correct Length if type uses length
            String xpath = string.Format("//gsddef:Ref[{0}]", DataTypesRequiresLength);
            
            // DataTypesRequiresLength is an inherited XPath predicate fragment placed inside the
            // Ref selector. Each selected Ref is handed to FindMsgForDataTypesRequiresLength,
            // which issues its own reports.
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(xpath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);
            foreach (XElement refN in nodes)
            {
                // all elements in it will be compared
                FindMsgForDataTypesRequiresLength(refN);
            }

            #region Check DefaultValue for OctetString

            // In XPath, @Length!=0 is false when Length is missing, so only Refs with an explicit
            // non-zero Length are checked.
            xpath = "//gsddef:Ref[@Length!=0 and @DataType='OctetString']";

            nodes = this.Gsd.XPathSelectElements(xpath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            //  loop all Refs
            foreach (XElement reference in nodes)
            {
                // need enough octets    
                String sLength = Help.GetAttributeValueFromXElement(reference, "Length");
                // Length would default to 0 if its text were empty, although the XPath already
                // excludes that case.
                UInt16 octetsNeeded = 0;

                if (!String.IsNullOrEmpty(sLength))
                    octetsNeeded = XmlConvert.ToUInt16(sLength);

                // count number of commas
                String defaultValue = Help.GetAttributeValueFromXElement(reference, "DefaultValue");
                // Regex.Match returns the first run of comma-joined octets, each written as 0x
                // followed by two hex digits; "0x01,0x02,0x03" matches as a whole. A default with
                // no such octet gives an empty match, and the Ref is skipped.
                String pattern = @"(0x[0-9a-fA-F][0-9a-fA-F],)*0x[0-9a-fA-F][0-9a-fA-F]";
                Match testMatch = Regex.Match(defaultValue, pattern);
                String findings = testMatch.ToString();

                if (!String.IsNullOrEmpty(findings))
                {
                    // Counts one value plus one per comma, removing each comma once it is found.
                    // Example: "0x01,0x02,0x03" has two commas, which gives 3; with Length 4,
                    // report 0x00010027_5 quotes 3 and 4.
                    int commaCounter = 0;
                    UInt16 valueCounter = 1; // the invisible first value

                    while (commaCounter != -1)
                    {
                        commaCounter = findings.IndexOf(",", System.StringComparison.InvariantCulture);
                        if (commaCounter != -1)
                        {
                            valueCounter++;
                            findings = findings.Remove(commaCounter, 1);
                        }
                    }

                    // if these are numbers differs
                    if (valueCounter != octetsNeeded)
                    {
                        // insert as error
                        String message1 = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010027_5"),
                            valueCounter, octetsNeeded);
                        String xpathExpression = Help.GetXPath(reference);

                        IXmlLineInfo refLine = reference;
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, refLine.LineNumber,
                            refLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010027_5");
                    }
                }
            }
            #endregion

            #region Check DefaultValue for VisibleString

            // The same selection for VisibleString Refs that have an explicit non-zero Length.
            xpath = "//gsddef:Ref[@Length!=0 and @DataType='VisibleString']";

            nodes = this.Gsd.XPathSelectElements(xpath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            //  loop all Refs
            foreach (XElement reference in nodes)
            {
                // need enough places    
                String sLength = Help.GetAttributeValueFromXElement(reference, "Length");
                UInt16 octetsNeeded = 0;

                if (!String.IsNullOrEmpty(sLength))
                    octetsNeeded = XmlConvert.ToUInt16(sLength);

                // count value
                String defaultValue = Help.GetAttributeValueFromXElement(reference, "DefaultValue");
                // For VisibleString the character count only must not exceed Length, so a shorter
                // text passes. "ABCDE" with Length 4 is reported; "ABC" is not.
                UInt16 valueCounter = (UInt16)defaultValue.Length;

                // if these are numbers differs
                if (valueCounter > octetsNeeded)
                {
                    // insert as error
                    String message1 = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010027_6"),
                        valueCounter, octetsNeeded);
                    String xpathExpression = Help.GetXPath(reference);

                    IXmlLineInfo refLine = reference;
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, refLine.LineNumber,
                        refLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010027_6");
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Returns true, with the attribute in subslot, when FixedInSubslots, AllowedInSubslots,
        /// UsedInSubslots or PhysicalSubslots of the element lists subslot 0, either alone or as
        /// the start of a range. The first such attribute in XPath result order wins. subslot is
        /// reset to null on entry, so a false result always leaves it null.
        /// </summary>
        protected bool IsSubslot0(XElement submod, out XAttribute subslot)
        {
            // Matches a token made only of zeros that stands at the start or after a space and is
            // followed by "..", a space or the end. "0", "00..3" and "1 0 5" match. "10", "1..10"
            // and "20" do not, because the zeros must start a token.
            string pattern = @"^(.* )?0+((\.\.| ).*)?$";
            subslot = null;
            string xPath = "./@FixedInSubslots | ./@AllowedInSubslots | ./@UsedInSubslots | ./@PhysicalSubslots";
            IEnumerable<XAttribute> subslotAttribute = ((System.Collections.IEnumerable)submod.XPathEvaluate(xPath, Nsmgr)).Cast<XAttribute>();
            foreach (XAttribute attr in subslotAttribute)
            {
                System.Text.RegularExpressions.Match testMatch = System.Text.RegularExpressions.Regex.Match(attr.Value, pattern);
                String findings = testMatch.ToString();
                // The pattern is anchored at both ends, so any successful match covers the whole
                // value; a non-empty result therefore means a subslot 0 token was found.
                if (!String.IsNullOrEmpty(findings))
                {
                    subslot = attr;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Cache state of a module in the table used by SubmoduleWithSubslot0. UnTested entries are
        /// inspected on first use.
        /// </summary>
        protected enum Subslot0State
        {
            UnTested = 0,
            Subslot0NotFound,
            Subslot0Found
        };
        /// <summary>
        /// Cache entry stored by value. Reading it from the dictionary yields a copy, so any change
        /// must be written back with the indexer.
        /// </summary>
        protected struct ModuleSubslot0T
        {
            public XElement Module;  // the module
            public Subslot0State State;  // does it have a Subslot0?
            public XAttribute Attr;  // Attribute which contains subslot number: AllowedInSubslots etc.
        };


        /// <summary>
        /// Searches a DAP for subslot 0 in this order: the DAP's own subslot attributes, its
        /// virtual submodules, its useable submodule references, then every useable module found in
        /// allModules. Results for modules are cached in allModules, so a module shared by several
        /// DAPs is usually inspected only once. The returned attribute is where the caller places
        /// the report.
        /// </summary>
        protected bool SubmoduleWithSubslot0(XElement dap, Dictionary<string, ModuleSubslot0T> allModules, out XAttribute subslot)
        {
            subslot = null;
            // Each IsSubslot0 call resets subslot, so a false return here leaves it null for the
            // searches below.
            if (IsSubslot0(dap, out subslot))
                return true;

            XElement virtualSubmodList = dap.Element(NamespaceGsdDef + "VirtualSubmoduleList");
            if (virtualSubmodList != null)
            {
                // Virtual submodules carry their own FixedInSubslots, which IsSubslot0 inspects.
                IEnumerable<XElement> virtualSubmodItems = virtualSubmodList.Elements(NamespaceGsdDef + "VirtualSubmoduleItem");
                foreach (XElement submod in virtualSubmodItems)
                {
                    if (IsSubslot0(submod, out subslot))
                        return true;
                }
            }
            // SubmoduleItemRef elements carry AllowedInSubslots, UsedInSubslots or
            // FixedInSubslots, which IsSubslot0 inspects.
            XElement useableSubmodsList = dap.Element(NamespaceGsdDef + "UseableSubmodules");
            if (useableSubmodsList != null)
            {
                IEnumerable<XElement> useableSubmodItemrefs = useableSubmodsList.Elements(NamespaceGsdDef + "SubmoduleItemRef");
                foreach (XElement submodRef in useableSubmodItemrefs)
                {
                    if (IsSubslot0(submodRef, out subslot))
                        return true;
                }
            }
            // Modules are reached through their references and resolved in the cached table by
            // collapsed ModuleItemTarget.
            XElement useableModulesList = dap.Element(NamespaceGsdDef + "UseableModules");
            if (useableModulesList != null)
            {
                IEnumerable<XElement> useableModuleItemrefs = useableModulesList.Elements(NamespaceGsdDef + "ModuleItemRef");
                foreach (XElement moduleRef in useableModuleItemrefs)
                {
                    ModuleSubslot0T mod;
                    string target = Help.CollapseWhitespace(Help.GetAttributeValueFromXElement(moduleRef, "ModuleItemTarget"));
                    // Targets that match no collected module are skipped.
                    if (!allModules.TryGetValue(target, out mod))
                        continue;
                    if (mod.State == Subslot0State.UnTested)
                    {
                        // A hit on the module's own attributes returns at once without updating
                        // the cache. The entry therefore stays UnTested, and the module is
                        // inspected again for the next DAP that uses it.
                        if (IsSubslot0(mod.Module, out subslot))
                            return true;
                        XElement virtualSubmodList2 = mod.Module.Element(NamespaceGsdDef + "VirtualSubmoduleList");
                        if (virtualSubmodList2 != null)
                        {
                            IEnumerable<XElement> virtualSubmodItems2 = virtualSubmodList2.Elements(NamespaceGsdDef + "VirtualSubmoduleItem");
                            foreach (XElement submod in virtualSubmodItems2)
                            {
                                // The found attribute is stored in the cache entry rather than in
                                // subslot, so later DAPs that use the same module get it from the
                                // cache.
                                if (IsSubslot0(submod, out mod.Attr))
                                {
                                    mod.State = Subslot0State.Subslot0Found;
                                    break;
                                }
                            }
                        }
                        if (mod.State != Subslot0State.Subslot0Found)
                        {
                            XElement useableSubmodsList2 = mod.Module.Element(NamespaceGsdDef + "UseableSubmodules");
                            if (useableSubmodsList2 != null)
                            {
                                IEnumerable<XElement> useableSubmodItemrefs2 = useableSubmodsList2.Elements(NamespaceGsdDef + "SubmoduleItemRef");
                                foreach (XElement submodRef in useableSubmodItemrefs2)
                                {
                                    if (IsSubslot0(submodRef, out mod.Attr))
                                    {
                                        mod.State = Subslot0State.Subslot0Found;
                                        break;
                                    }
                                }
                            }
                        }
                        // Only after both lists were scanned without a hit is the module marked as
                        // free of subslot 0.
                        if (mod.State != Subslot0State.Subslot0Found)
                            mod.State = Subslot0State.Subslot0NotFound;
                        // Writes back the changed copy of the entry; without this write the cache
                        // would never leave UnTested.
                        allModules[target] = mod;
                    }
                    if (mod.State == Subslot0State.Subslot0Found)
                    {
                        subslot = mod.Attr;
                        return true;
                    }
                }
            }
            return false;
        }


        //#GSD_ID_cn:Rule: SubslotNumber 0 not allowed
        protected override Boolean CheckSubslotFor0()
        {
            // Replaces the inherited rule. First it builds a table of all modules keyed by
            // collapsed ID. Then, for each DAP, it reports the first attribute found that lists
            // subslot 0 in the DAP or in anything the DAP can use.
            string xPath = @"//gsddef:ModuleItem";
            IEnumerable<XElement> modules = this.Gsd.XPathSelectElements(xPath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref modules, Nsmgr, this.Gsd);

            // When IDs repeat, only the first module with a given ID enters the table.
            Dictionary<string, ModuleSubslot0T> allModules = new Dictionary<string, ModuleSubslot0T>();
            ModuleSubslot0T modData;
            // modData works as a template. Add stores a copy, so setting Module on each pass does
            // not change the entries already stored.
            modData.State = Subslot0State.UnTested;
            modData.Attr = null;
            foreach (XElement module in modules)
            {
                // IDs are collapsed here, as are the ModuleItemTarget values in
                // SubmoduleWithSubslot0, so both sides use the same spelling.
                string id = Help.CollapseWhitespace(Help.GetAttributeValueFromXElement(module, "ID"));
                if (allModules.ContainsKey(id))
                    continue;
                modData.Module = module;
                allModules.Add(id, modData);
            }

            xPath = @"//gsddef:DeviceAccessPointItem";
            IEnumerable<XElement> daps = this.Gsd.XPathSelectElements(xPath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref daps, Nsmgr, this.Gsd);

            // The module cache is shared by all DAPs in this loop, so its filled states carry over
            // from one DAP to the next.
            foreach (XElement dapNode in daps)
            {
                XAttribute subslot = null;
                if (SubmoduleWithSubslot0(dapNode, allModules, out subslot))
                {
                    // The schema-version gate is applied to the attribute that was found, which
                    // may belong to a module rather than to the DAP. Each DAP gets at most one
                    // report.
                    if (Help.CheckSchemaVersion(subslot, SupportedGsdmlVersion))
                    {
                        // insert as error
                        String message1 = Help.GetMessageString("M_0x00010043_1");
                        String xpathExpression = Help.GetXPath(subslot);
                        IXmlLineInfo nodeLine = subslot;

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber, nodeLine.LinePosition,
                            message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010043_1");
                    }
                }
            }

            return true;
        }

        // #cmt# Check CN 0x00010103: IsochroneMode can't be supported if Class1 protocol is used
        protected override Boolean CheckCn_0X00010103()
        {
            Boolean doesSucceded = true;

            // get the list of all InterfaceSubmoduleItem elements
            IEnumerable<XElement> nodes = this.Gsd.Descendants(NamespaceGsdDef + "InterfaceSubmoduleItem");
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            // This override does not call the base check. Every interface that supports isochrone
            // mode must declare RT class 2 or 3; otherwise error 0x00010103_2 is reported, gated
            // by the schema version.
            foreach (XElement interfaceSubmoduleItem in nodes)
            {
                // at first, test in isochrone mode is enabled
                String rt_class = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "IsochroneModeSupported");
                Boolean isochroneModeIsSupported = false;
                if (!String.IsNullOrEmpty(rt_class))
                    isochroneModeIsSupported = XmlConvert.ToBoolean(rt_class);

                if (isochroneModeIsSupported)
                {
                    // Starts as true and becomes false only when a class 2 or class 3 declaration
                    // is found.
                    Boolean supportedRTClassesMatches = true;

                    String supportedRTClasses = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "SupportedRT_Class");
                    String supportedRTClassesNew = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "SupportedRT_Classes");
                    // SupportedRT_Classes takes precedence, and the legacy SupportedRT_Class is
                    // read only when the list is empty. The list is searched by substring, so
                    // RT_CLASS_2 or RT_CLASS_3 anywhere in the text counts.
                    if (supportedRTClassesNew.Length > 0)
                    {
                        if ((supportedRTClassesNew.IndexOf("RT_CLASS_2", System.StringComparison.InvariantCulture) >= 0) ||
                             (supportedRTClassesNew.IndexOf("RT_CLASS_3", System.StringComparison.InvariantCulture) >= 0))
                        {
                            supportedRTClassesMatches = false;
                        }
                    }
                    else
                        if (supportedRTClasses.Length > 0)
                        {
                            if ((supportedRTClasses == "Class2") || (supportedRTClasses == "Class3"))
                            {
                                supportedRTClassesMatches = false;
                            }
                        }

                    // Also true when neither attribute is present, so such an interface is
                    // reported as well.
                    if (supportedRTClassesMatches)
                    {
                        if (Help.CheckSchemaVersion(interfaceSubmoduleItem, SupportedGsdmlVersion))
                        {
                            String message1 = Help.GetMessageString("M_0x00010103_2");
                            String xpathExpression = Help.GetXPath(interfaceSubmoduleItem);

                            IXmlLineInfo nodeLine = interfaceSubmoduleItem;
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                nodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010103_2");
                        }
                    }
                }
            }
            return doesSucceded;
        }

        // #cmt# Check CN 0x00010104: synchronisation mode requires Class2 protocol
        protected override Boolean CheckCn_0X00010104()
        {
            Boolean doesSucceded = true;

            // Part 1:
            // loop all InterfaceSubmoduleItems under DAPs, not under Modules
            String xpath1 = "//gsddef:DeviceAccessPointItem/gsddef:SystemDefinedSubmoduleList/gsddef:InterfaceSubmoduleItem" +
                             "[(@SupportedRT_Class or @SupportedRT_Classes) and not(./gsddef:SynchronisationMode)]";
            // Part 1 selects DAP interfaces that declare an RT class but have no
            // SynchronisationMode child. Those supporting class 2 or 3 are reported with the
            // overridable ReportType_0X000101041.
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(xpath1, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            foreach (XElement interfaceSubmoduleItem in nodes)
            {
                // Starts as false and becomes true only when class 2 or class 3 is declared.
                Boolean supportedRTClassesMatches = false;

                String supportedRTClasses = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "SupportedRT_Class");
                String supportedRTClassesNew = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "SupportedRT_Classes");
                // Same precedence as in CheckCn_0X00010103: the new list, searched by substring,
                // wins over the legacy value.
                if (supportedRTClassesNew.Length > 0)
                {
                    if ((supportedRTClassesNew.IndexOf("RT_CLASS_2", System.StringComparison.InvariantCulture) >= 0) ||
                                (supportedRTClassesNew.IndexOf("RT_CLASS_3", System.StringComparison.InvariantCulture) >= 0))
                    {
                        supportedRTClassesMatches = true;
                    }
                }
                else
                    if (supportedRTClasses.Length > 0)
                    {
                        if ((supportedRTClasses == "Class2") || (supportedRTClasses == "Class3"))
                            supportedRTClassesMatches = true;
                    }

                if (supportedRTClassesMatches)
                {
                    // generate message
                    String message1 = Help.GetMessageString("M_0x00010104_1");
                    String xpathExpression = Help.GetXPath(interfaceSubmoduleItem);

                    IXmlLineInfo nodeLine = interfaceSubmoduleItem;
                    Store.CreateAndAnnounceReport(ReportType_0X000101041, nodeLine.LineNumber,
                        nodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010104_1");
                }
            }

            // Part 2:
            // loop all SynchronisationMode elements and check the RT classes of their parent

            //get SynchronisationMode node and its parent
            String xpath2 = "//gsddef:SynchronisationMode";
            // Part 2 runs over every SynchronisationMode, including those under modules, and tests
            // the RT classes of its parent element.
            IEnumerable<XElement> nodesSyncMode = this.Gsd.XPathSelectElements(xpath2, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodesSyncMode, Nsmgr, this.Gsd);

            foreach (XElement node in nodesSyncMode)
            {
                IXmlLineInfo nodeLine = node;

                // SynchronisationMode is a direct child of the interface submodule, so its parent
                // holds the RT class attributes.
                XElement nodeParent = node.Parent;
                string supportedRTClasses = Help.GetAttributeValueFromXElement(nodeParent, "SupportedRT_Classes");
                if (!String.IsNullOrEmpty(supportedRTClasses))
                {
                    // Here the list is split at semicolons and compared token by token.
                    // "RT_CLASS_1;RT_CLASS_2" passes; "RT_CLASS_1" alone is reported.
                    List<string> rtClasses = new List<string>(supportedRTClasses.Split(';'));
                    if (!(rtClasses.Contains("RT_CLASS_2") || rtClasses.Contains("RT_CLASS_3")))
                    {
                        //get the node for generating the errorinfo
                        String message1 = Help.GetMessageString("M_0x00010104_2");
                        String xpathExpression = Help.GetXPath(node);

                        Store.CreateAndAnnounceReport(ReportType_0X000101042,
                            nodeLine.LineNumber, nodeLine.LinePosition,
                            message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010104_2");
                    }
                }
                else
                {
                    string supportedRTClass = Help.GetAttributeValueFromXElement(nodeParent, "SupportedRT_Class");
                    // When SupportedRT_Classes is missing, anything other than exactly Class2 or
                    // Class3 is reported, a missing legacy attribute included.
                    if ((string.Compare(supportedRTClass, "Class2", System.StringComparison.InvariantCulture) != 0) &&
                        (string.Compare(supportedRTClass, "Class3", System.StringComparison.InvariantCulture) != 0))
                    {
                        //get the node for generating the errorinfo
                        String message1 = Help.GetMessageString("M_0x00010104_2");
                        String xpathExpression = Help.GetXPath(node);

                        Store.CreateAndAnnounceReport(ReportType_0X000101042,
                            nodeLine.LineNumber, nodeLine.LinePosition,
                            message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010104_2");
                    }
                }
            }
            return doesSucceded;
        }

        // #cmt# Check CN 0x00010105: RT_class3 properties must be added if RT_class3 is supported
        protected override Boolean CheckCn_0X00010105()
        {
            Boolean doesSucceded = true;

            // Part 1:
            // loop all InterfaceSubmoduleItems under DAPs, not under Modules
            String xpath1 = "//gsddef:DeviceAccessPointItem/gsddef:SystemDefinedSubmoduleList/gsddef:InterfaceSubmoduleItem" +
                              "[(@SupportedRT_Class or @SupportedRT_Classes) and not(./gsddef:RT_Class3Properties)]";
            // Counterpart of CheckCn_0X00010104 for RT class 3. Part 1 reports, as an error, DAP
            // interfaces that support RT_CLASS_3 or Class3 but have no RT_Class3Properties.
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(xpath1, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            foreach (XElement interfaceSubmoduleItem in nodes)
            {
                // Becomes true only for a class 3 declaration; class 2 alone does not require
                // RT_Class3Properties.
                Boolean supportedRTClassesMatches = false;

                String supportedRTClasses = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "SupportedRT_Class");
                String supportedRTClassesNew = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "SupportedRT_Classes");
                if (supportedRTClassesNew.Length > 0)
                {
                    if (supportedRTClassesNew.IndexOf("RT_CLASS_3", System.StringComparison.InvariantCulture) >= 0)
                    {
                        supportedRTClassesMatches = true;
                    }
                }
                else
                    if (supportedRTClasses.Length > 0)
                    {
                        if (supportedRTClasses == "Class3")
                            supportedRTClassesMatches = true;
                    }

                if (supportedRTClassesMatches)
                {
                    // generate message
                    String message1 = Help.GetMessageString("M_0x00010105_1");
                    String xpathExpression = Help.GetXPath(interfaceSubmoduleItem);

                    IXmlLineInfo nodeLine = interfaceSubmoduleItem;
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                        nodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010105_1");
                }
            }

            // Part 2:
            // loop all RT_Class3Properties and check the RT classes of their parent

            //get RT_Class3Properties node and its parent
            String xpath2 = "//gsddef:RT_Class3Properties";
            // Part 2: every RT_Class3Properties element needs a parent that supports RT class 3.
            // Mismatches are reported with the overridable ReportType_0X000101052.
            IEnumerable<XElement> nodesRT_Class3Properties = this.Gsd.XPathSelectElements(xpath2, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodesRT_Class3Properties, Nsmgr, this.Gsd);

            foreach (XElement node in nodesRT_Class3Properties)
            {
                IXmlLineInfo nodeLine = node;
                // The parent is the interface submodule that carries the RT class attributes.
                XElement nodeParent = node.Parent;

                string supportedRTClasses = Help.GetAttributeValueFromXElement(nodeParent, "SupportedRT_Classes");
                if (!String.IsNullOrEmpty(supportedRTClasses))
                {
                    // Token comparison after splitting at semicolons, as in part 2 of
                    // CheckCn_0X00010104.
                    List<string> rtClasses = new List<string>(supportedRTClasses.Split(';'));
                    if (!(rtClasses.Contains("RT_CLASS_3")))
                    {
                        //get the node for generating the errorinfo
                        String message1 = Help.GetMessageString("M_0x00010105_2");
                        String xpathExpression = Help.GetXPath(node);

                        Store.CreateAndAnnounceReport(ReportType_0X000101052,
                            nodeLine.LineNumber, nodeLine.LinePosition,
                            message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010105_2");
                    }
                }
                else
                {
                    string supportedRTClass = Help.GetAttributeValueFromXElement(nodeParent, "SupportedRT_Class");
                    if (string.Compare(supportedRTClass, "Class3", System.StringComparison.InvariantCulture) != 0)
                    {
                        //get the node for generating the errorinfo
                        String message1 = Help.GetMessageString("M_0x00010105_2");
                        String xpathExpression = Help.GetXPath(node);

                        Store.CreateAndAnnounceReport(ReportType_0X000101052,
                            nodeLine.LineNumber, nodeLine.LinePosition,
                            message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010105_2");
                    }
                }
            }
            return doesSucceded;
        }

        // #cmt# Check CN 0x00010106: port specific runtime info needs to be one module
        protected override Boolean CheckCn_0X00010106()
        {
            Boolean doesSucceded = true;

            // Part 1:
            // loop all PortSubmoduleItem under DAPs without port specific runtime info
            String xpath1 = "//gsddef:DeviceAccessPointItem/gsddef:SystemDefinedSubmoduleList/gsddef:PortSubmoduleItem" +
                "[(../gsddef:InterfaceSubmoduleItem/@SupportedRT_Class or ../gsddef:InterfaceSubmoduleItem/@SupportedRT_Classes) and not(@MaxPortRxDelay and @MaxPortTxDelay)]";
            // Part 1 selects DAP ports whose sibling interface declares an RT class and which lack
            // MaxPortRxDelay or MaxPortTxDelay. The predicate not(a and b) is true when either
            // attribute is missing.
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(xpath1, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            foreach (XElement portSubmoduleItem in nodes)
            {
                // get the interface submodule next to the port
                xpath1 = "../gsddef:InterfaceSubmoduleItem";
                // Reads the RT classes of the interface beside the port. Only class 3 interfaces
                // lead to error 0x00010106_1 on the port.
                XElement systemDefinedSubmodule = portSubmoduleItem.XPathSelectElement(xpath1, Nsmgr);

                // Same class 3 test as in CheckCn_0X00010105, with the new list taking precedence
                // over the legacy value.
                Boolean supportedRTClassesMatches = false;

                String supportedRTClasses = Help.GetAttributeValueFromXElement(systemDefinedSubmodule, "SupportedRT_Class");
                String supportedRTClassesNew = Help.GetAttributeValueFromXElement(systemDefinedSubmodule, "SupportedRT_Classes");
                if (supportedRTClassesNew.Length > 0)
                {
                    if (supportedRTClassesNew.IndexOf("RT_CLASS_3", System.StringComparison.InvariantCulture) >= 0)
                    {
                        supportedRTClassesMatches = true;
                    }
                }
                else
                    if (supportedRTClasses.Length > 0)
                    {
                        if (supportedRTClasses == "Class3")
                            supportedRTClassesMatches = true;
                    }

                if (supportedRTClassesMatches)
                {
                    // generate message
                    String message1 = Help.GetMessageString("M_0x00010106_1");
                    String xpathExpression = Help.GetXPath(portSubmoduleItem);

                    IXmlLineInfo nodeLine = portSubmoduleItem;
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                        nodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010106_1");
                }
            }

            // Part 2:
            // get the list of all modules having a port submodule without port specific runtime information
            IEnumerable<XElement> portSubmoduleItems = this.Gsd.Descendants(NamespaceGsdDef + "ModuleItem").
                Descendants(NamespaceGsdDef + "PortSubmoduleItem").
                Where(x => (x.Attribute("MaxPortRxDelay") == null || x.Attribute("MaxPortTxDelay") == null));
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref portSubmoduleItems, Nsmgr, this.Gsd);

            // Part 2 collects the IDs of modules containing a port that lacks either delay
            // attribute. The port's grandparent is taken as the module, and IDs are kept as
            // written, without collapsing whitespace.
            List<String> ModuleItemsWithoutPortRuntimeInformationList = new List<string>();
            foreach (XElement portSubmoduleItem in portSubmoduleItems)
            {
                //get the module ID
                XAttribute attributeId = portSubmoduleItem.Parent.Parent.Attribute("ID");

                // Each module ID is kept once, however many of its ports lack delay values.
                if (!ModuleItemsWithoutPortRuntimeInformationList.Contains(attributeId.Value))
                {
                    ModuleItemsWithoutPortRuntimeInformationList.Add(attributeId.Value);
                }
            }
            // When no such module exists, the interface scan below is skipped.
            if (ModuleItemsWithoutPortRuntimeInformationList.Count > 0)
            {
                // get the list of all interface submodules with SupportedRT_Class or SupportedRT_Classes
                xpath1 = "//gsddef:SystemDefinedSubmoduleList/gsddef:InterfaceSubmoduleItem" +
                   "[./@SupportedRT_Class or ./@SupportedRT_Classes]";
                // Every interface that declares an RT class, under a DAP or a module.
                IEnumerable<XElement> nodesInterfaceSubModule = this.Gsd.XPathSelectElements(xpath1, Nsmgr);
                // remove nodes under Embedded
                Help.RemoveXElementsUnderEmbedded(ref nodesInterfaceSubModule, Nsmgr, this.Gsd);

                // check all modules under interface module, if there is reference to influenced modules
                foreach (XElement interfaceSubmoduleItem in nodesInterfaceSubModule)
                {
                    Boolean supportedRTClassesMatches = false;

                    String supportedRTClasses = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "SupportedRT_Class");
                    String supportedRTClassesNew = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "SupportedRT_Classes");
                    if (supportedRTClassesNew.Length > 0)
                    {
                        if (supportedRTClassesNew.IndexOf("RT_CLASS_3", System.StringComparison.InvariantCulture) >= 0)
                        {
                            supportedRTClassesMatches = true;
                        }
                    }
                    else
                        if (supportedRTClasses.Length > 0)
                        {
                            if (supportedRTClasses == "Class3")
                                supportedRTClassesMatches = true;
                        }

                    if (supportedRTClassesMatches)
                    {
                        // get all modules referenced in UseableModules
                        string xpath = String.Format("../../gsddef:UseableModules/gsddef:ModuleItemRef");
                        // The interface's grandparent is its DAP or module. For a class 3
                        // interface, each useable module reference whose raw ModuleItemTarget text
                        // matches a collected ID is an error at that reference.
                        IEnumerable<XElement> modules = interfaceSubmoduleItem.XPathSelectElements(xpath, Nsmgr);

                        // One report per offending reference, so a module referenced twice is
                        // reported twice.
                        foreach (XElement moduleItemRef in modules)
                        {
                            // if ModuleItemTarget with PortSubmoduleItem without runtime information is available
                            // issue an error
                            string id = Help.GetAttributeValueFromXElement(moduleItemRef, "ModuleItemTarget");

                            if (ModuleItemsWithoutPortRuntimeInformationList.Contains(id))
                            {
                                // generate message
                                String message1 = Help.GetMessageString("M_0x00010106_2");
                                String xpathExpression = Help.GetXPath(moduleItemRef);

                                IXmlLineInfo nodeLine = moduleItemRef;
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                    nodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010106_2");
                            }
                        }
                    }
                }
            }
            return doesSucceded;
        }

        /// <summary>
        /// Checks that the subslot number of the InterfaceSubmoduleItem of each DeviceAccessPointItem is one of 0x8000, 0x8100, ..., 0x8F00.
        /// </summary>
        /// <returns></returns>
        protected override Boolean CheckCn_0X00010136()
        {
            Boolean doesSucceded = true;

            // loop all DAPs
            IEnumerable<XElement> nodes = this.Gsd.Descendants(NamespaceGsdDef + "DeviceAccessPointItem");
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            // Each DAP is checked once, using the first interface submodule found below it.
            foreach (XElement DAP in nodes)
            {
                // A missing SubslotNumber counts as 0x8000, so an interface without one passes.
                UInt16 subslotInt = 0x8000;

                // The descendant search takes the first InterfaceSubmoduleItem in document order
                // below the DAP.
                XElement submod = DAP.XPathSelectElement(".//gsddef:InterfaceSubmoduleItem", Nsmgr);
                if (submod != null)
                {
                    String subslot = Help.GetAttributeValueFromXElement(submod, "SubslotNumber");
                    if (!string.IsNullOrEmpty(subslot))
                    {
                        // The text is read as decimal, so "32768" is 0x8000.
                        subslotInt = XmlConvert.ToUInt16(subslot);
                    }

                    // Allowed values have a high byte of 0x80 through 0x8F and a low byte of 0.
                    // 33024 (0x8100) passes; 32769 (0x8001) is reported.
                    switch (subslotInt)
                    {
                        case 0x8000:
                        case 0x8100:
                        case 0x8200:
                        case 0x8300:
                        case 0x8400:
                        case 0x8500:
                        case 0x8600:
                        case 0x8700:
                        case 0x8800:
                        case 0x8900:
                        case 0x8A00:
                        case 0x8B00:
                        case 0x8C00:
                        case 0x8D00:
                        case 0x8E00:
                        case 0x8F00:
                            break;
                        // The error is gated by the DAP's schema version but placed on the
                        // interface submodule.
                        default:
                            // check GSDML version
                            if (Help.CheckSchemaVersion(DAP, SupportedGsdmlVersion))
                            {
                                // insert as error
                                String message1 = Help.GetMessageString("M_0x00010136_2");
                                String xpathExpression = Help.GetXPath(submod);

                                IXmlLineInfo nodeLine = submod;
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                    nodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00010136_2");
                            }
                            break;
                    }
                }
            }
            return doesSucceded;
        }

        // #cmt# Check CN 0x00011106: AllowedInSubslots, UsedInSubslots and FixedInSubslots are only allowed in modules
        // #cmt# which contain UseableSubmodules -> SubmoduleItemRef.
        // #cmt# FixedInSubslots and UsedInSubslots must be disjunct. The combination of FixedInSubslots and AllowedInSubslots
        // #cmt# must be unique. Subslots of virtual and port submodules must not be in PhysicalSubslots
        protected virtual Boolean CheckCn_0X00011106()
        {
            Boolean doesSucceded = true;
            XElement useableSubModules = null;

            // loop for all ModuleItems and DeviceAccessPointItems
            string xPath = @"//gsddef:DeviceAccessPointItem|//gsddef:ModuleItem";

            // Runs once for each DAP and module. Each item is checked against the PhysicalSubslots
            // rules, then for duplicate SubmoduleItemRef targets.
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(xPath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            // The item's UseableSubmodules child decides both the PhysicalSubslots requirement and
            // the subset tests below.
            foreach (XElement item in nodes)
            {
                // is this module a useable module: check child UseableSubmodules present
                useableSubModules = item.XPathSelectElement("gsddef:UseableSubmodules", Nsmgr);

                //check if attribute 'PhysicalSubslots' present
                XAttribute physicalSub = item.Attribute("PhysicalSubslots");
                // Without PhysicalSubslots, a UseableSubmodules list is an error, and the rest of
                // the PhysicalSubslots tests is skipped for this item.
                if (physicalSub == null)
                {
                    if (useableSubModules != null)
                    {
                        String message1 = Help.GetMessageString("M_0x00011106_1");
                        String xpathExpression = Help.GetXPath(item);
                        IXmlLineInfo nodeLine = item;

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                            nodeLine.LinePosition, message1, xpathExpression, ReportCategories.PlugRules, "0x00011106_1");
                    }
                }
                else
                {
                    // PhysicalSubslots normalized into value ranges. It is the reference for every
                    // subset and overlap test below.
                    List<ValueListHelper.ValueRangeT> physicalList = this.ValueListHelper.NormalizeValueList(physicalSub, Store);

                    if (useableSubModules != null)
                    {
                        IEnumerable<XElement> subModuleRefs = useableSubModules.XPathSelectElements("gsddef:SubmoduleItemRef", Nsmgr);

                        // The per-reference tests below use the attributes directly;
                        // CompareSubslotLists and SubslotListsDisjunct normalize them again.
                        List<ValueListHelper.ValueRangeT> allowedList = new List<ValueListHelper.ValueRangeT>();
                        List<ValueListHelper.ValueRangeT> fixedList, usedList;
                        List<ValueListHelper.ValueRangeT> fixedInSubList = new List<ValueListHelper.ValueRangeT>();
                        List<ValueListHelper.ValueRangeT> usedInList = new List<ValueListHelper.ValueRangeT>();
                        foreach (XElement subModuleRef in subModuleRefs)
                        {
                            XAttribute allowedInSub = subModuleRef.Attribute("AllowedInSubslots");
                            XAttribute usedInSub = subModuleRef.Attribute("UsedInSubslots");
                            XAttribute fixedInSub = subModuleRef.Attribute("FixedInSubslots");

                            // Each subslot list of a reference must lie within PhysicalSubslots;
                            // failures are reported as errors.
                            CompareSubslotLists(allowedInSub, physicalSub, true);
                            CompareSubslotLists(usedInSub, physicalSub, true);
                            CompareSubslotLists(fixedInSub, physicalSub, true);

                            // UsedInSubslots and FixedInSubslots should lie within
                            // AllowedInSubslots. The false flag lowers these reports to minor
                            // errors.
                            CompareSubslotLists(usedInSub, allowedInSub, false);
                            CompareSubslotLists(fixedInSub, allowedInSub, false);

                            //FixedInSubslots and UsedInSubslots must be disjunct.
                            SubslotListsDisjunct(fixedInSub, usedInSub, true, "0x00011106_7");

                            //collect the fixedInSubslots of the module
                            XAttribute fixedInSubslots = subModuleRef.Attribute("FixedInSubslots");
                            if (fixedInSubslots != null)
                            {
                                fixedList = this.ValueListHelper.NormalizeValueList(fixedInSubslots, Store);

                                for (int i = 0; i < fixedList.Count; i++)
                                {
                                    fixedInSubList.Add(fixedList[i]);
                                }
                            }

                            // collect the used in subslots of the module
                            XAttribute usedInSubslots = subModuleRef.Attribute("UsedInSubslots");
                            if (usedInSubslots != null)
                            {
                                usedList = this.ValueListHelper.NormalizeValueList(usedInSubslots, Store);

                                for (int i = 0; i < usedList.Count; i++)
                                {
                                    usedInList.Add(usedList[i]);
                                }
                            }
                        }
                    }

                    // store virtual submodule subslots in limit list
                    List<ValueListHelper.ValueRangeT> limitList = new List<ValueListHelper.ValueRangeT>();
                    // limitList gathers the subslots of the virtual submodules. A FixedInSubslots
                    // range is added when at least one of its values is not yet covered.
                    IEnumerable<XElement> nodes1 = item.XPathSelectElements(".//gsddef:VirtualSubmoduleItem", Nsmgr);

                    foreach (XElement subModuleRef in nodes1)
                    {
                        XAttribute fixedInSub = subModuleRef.Attribute("FixedInSubslots");
                        if (fixedInSub != null)
                        {
                            List<ValueListHelper.ValueRangeT> vSubList = this.ValueListHelper.NormalizeValueList(fixedInSub, Store);

                            for (int i = 0; i < vSubList.Count; i++)
                            {
                                UInt32 helper = vSubList[i].From;
                                // Walks the range value by value until the first value not covered
                                // by limitList. Example: with 1..1 already stored, "2..3" is found
                                // missing at 2 and added as a whole.
                                Boolean missing = false;

                                while (helper <= vSubList[i].To)
                                {
                                    if (!ValueListHelper.IsValueInValueList(helper, limitList))
                                    {
                                        missing = true;
                                        break;
                                    }
                                    helper++;
                                }
                                if (missing)
                                {
                                    // The whole range is added, including any values that were
                                    // already covered.
                                    limitList.Add(vSubList[i]);
                                }
                            }
                        }
                        else
                        {
                            // A virtual submodule without FixedInSubslots is taken to occupy
                            // subslot 1.
                            ValueListHelper.ValueRangeT range;
                            range.From = 1;
                            range.To = 1;

                            limitList.Add(range);
                        }
                    }

                    //Get all PortSubmodules to compare their subslots
                    List<UInt16> portSubslots = new List<UInt16>();
                    // Collects the subslot numbers of every PortSubmoduleItem below the item,
                    // keeping each number once.
                    IEnumerable<XElement> nodes2 = item.XPathSelectElements(".//gsddef:PortSubmoduleItem", Nsmgr);

                    foreach (XElement subModuleRef in nodes2)
                    {
                        String helper = Help.GetAttributeValueFromXElement(subModuleRef, "SubslotNumber");
                        UInt16 res = XmlConvert.ToUInt16(helper);

                        if (!portSubslots.Contains(res))
                        {
                            portSubslots.Add(res);
                        }
                    }

                    //check if any of the port subslots are in the physical subslots of the module
                    for (int i = 0; i < portSubslots.Count; i++)
                    {
                        // A port subslot inside PhysicalSubslots gives 0x00011106_8 at the
                        // PhysicalSubslots attribute, once per distinct port subslot.
                        if (ValueListHelper.IsValueInValueList(portSubslots.ElementAt<UInt16>(i), physicalList))
                        {
                            String message1 = String.Format(Help.GetMessageString("M_0x00011106_8"), portSubslots.ElementAt<UInt16>(i));

                            String xpathExpression = Help.GetXPath(physicalSub);

                            IXmlLineInfo nodeLine = physicalSub;
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                nodeLine.LinePosition, message1, xpathExpression, ReportCategories.PlugRules, "0x00011106_8");
                        }
                    }

                    //check if any of the subslots of the virtual submodules are in the physical subslots of the module
                    for (int i = 0; i < limitList.Count; i++)
                    {
                        // Each virtual submodule subslot inside PhysicalSubslots gives
                        // 0x00011106_4, one report per value.
                        UInt32 helper = limitList[i].From;

                        while (helper <= limitList[i].To)
                        {
                            if (ValueListHelper.IsValueInValueList(helper, physicalList))
                            {
                                String message1 = String.Format(Help.GetMessageString("M_0x00011106_4"), helper);

                                String xpathExpression = Help.GetXPath(physicalSub);

                                IXmlLineInfo nodeLine = physicalSub;
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                    nodeLine.LinePosition, message1, xpathExpression, ReportCategories.PlugRules, "0x00011106_4");
                            }
                            helper++;
                        }
                    }
                }

                // check for duplicate submodule item ref
                if (useableSubModules != null)
                {
                    // Runs whether or not PhysicalSubslots exists. A SubmoduleItemTarget listed
                    // twice after whitespace collapsing is an error at the second reference; for
                    // example, two references to the same target ID report the second.
                    List<String> submoduleItemTargets = new List<string>();
                    IEnumerable<XElement> subModuleRefs = useableSubModules.Elements(NamespaceGsdDef + "SubmoduleItemRef");

                    foreach (XElement subModuleRef in subModuleRefs)
                    {
                        // The target attribute is required by the XSD, so the code reads it
                        // without a null check.
                        XAttribute target = subModuleRef.Attribute("SubmoduleItemTarget");

                        // if already present
                        if (submoduleItemTargets.Contains(Help.CollapseWhitespace(target.Value)))
                        {
                            String message1 = Help.GetMessageString("M_0x00011106_5");

                            String xpathExpression = Help.GetXPath(target);

                            IXmlLineInfo nodeLine = target;
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                nodeLine.LinePosition, message1, xpathExpression, ReportCategories.PlugRules, "0x00011106_5");
                        }
                        else
                        {
                            submoduleItemTargets.Add(Help.CollapseWhitespace(target.Value));
                        }
                    }
                }
            }
            return doesSucceded;
        }

        /// <summary>
        /// Reports once, at attr1, when some range of attr1 does not lie inside a single range of
        /// attr2. It does nothing if either attribute is absent. Both lists are walked forward
        /// together: index2 moves past the attr2 ranges that end before the current attr1 range
        /// ends, and the range reached must then start no later than the attr1 range. Example:
        /// "3..4" against "1..2 3..8" passes, "2..4" fails. generateError selects error instead of
        /// minor error; the result is always true.
        /// </summary>
        private bool CompareSubslotLists(XAttribute attr1, XAttribute attr2, bool generateError)
        {
            bool doesSucceded = true;
            GSDI.ReportTypes error = GSDI.ReportTypes.GsdrtMinorError;
            if (generateError)
                error = GSDI.ReportTypes.GsdrtError;

            // test only if both lists exist
            if (attr1 != null && attr2 != null)
            {
                // Both attributes are normalized into lists of From..To ranges before the walk.
                List<ValueListHelper.ValueRangeT> list1 = this.ValueListHelper.NormalizeValueList(attr1, Store);
                List<ValueListHelper.ValueRangeT> list2 = this.ValueListHelper.NormalizeValueList(attr2, Store);
                int index2 = 0;

                // for all items in first list - test they are in second list as well
                for (int i = 0; i < list1.Count; i++)
                {
                    while (index2 < list2.Count && list1[i].To > list2[index2].To)
                        index2++;

                    // index2 past the end means no attr2 range reaches far enough. The break
                    // limits the report to one per attribute pair.
                    if (index2 >= list2.Count || list1[i].From < list2[index2].From)
                    {
                        String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00011106_6"),
                            attr1.Name.LocalName, attr2.Name.LocalName);

                        String xpath = Help.GetXPath(attr1);

                        // imprecise
                        IXmlLineInfo errorLine = attr1;
                        Store.CreateAndAnnounceReport(error, errorLine.LineNumber,
                            errorLine.LinePosition, message, xpath, ReportCategories.PlugRules, "0x00011106_6");
                        break;
                    }
                }
            }
            return doesSucceded;
        }

        /// <summary>
        /// Reports once, at attr2, when any range of attr1 overlaps a range of attr2. The message
        /// key is "M_" followed by checkNo, and checkNo is also the report code. The two indices
        /// skip past whichever range lies wholly below the other. Example: "1..2" against "2..5"
        /// share 2 and are reported. generateError selects error instead of warning; the result is
        /// always true.
        /// </summary>
        private bool SubslotListsDisjunct(XAttribute attr1, XAttribute attr2, bool generateError, string checkNo)
        {
            bool doesSucceded = true;
            GSDI.ReportTypes error = GSDI.ReportTypes.GsdrtWarning;
            if (generateError)
                error = GSDI.ReportTypes.GsdrtError;
            // test only if both lists exist
            if (attr1 != null && attr2 != null)
            {
                // Both attributes are normalized before the overlap walk, so a single
                // SubslotNumber becomes a one-value range.
                List<ValueListHelper.ValueRangeT> list1 = this.ValueListHelper.NormalizeValueList(attr1, Store);
                List<ValueListHelper.ValueRangeT> list2 = this.ValueListHelper.NormalizeValueList(attr2, Store);
                int index1 = 0;
                int index2 = 0;

                // search for ranges of the first list overlapping ranges of the second list
                while (index1 < list1.Count && index2 < list2.Count)
                {
                    // The attr2 range ends before the current attr1 range starts, so the walk
                    // moves on in attr2.
                    if (list1[index1].From > list2[index2].To)
                    {
                        index2++;
                    }
                    else if (list2[index2].From > list1[index1].To)
                    {
                        index1++;
                    }
                    else
                    {
                        // Callers choose the message through checkNo, e.g. 0x00011106_7 or
                        // 0x000111A6_1, so each caller gets its own text and code.
                        String message = "M_" + checkNo;
                        String formatted_message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString(message),
                            attr1.Name.LocalName, attr2.Name.LocalName);

                        String xpath = Help.GetXPath(attr2);

                        // imprecise
                        IXmlLineInfo errorLine = attr2;
                        Store.CreateAndAnnounceReport(error, errorLine.LineNumber,
                            errorLine.LinePosition, formatted_message, xpath, ReportCategories.PlugRules, checkNo);
                        break;
                    }
                }
            }
            return doesSucceded;
        }


        /// <summary>
        /// [CN] SubmoduleItemRef referring to a non-existing SubmoduleItems
        /// [priority] error
        /// </summary>
        protected virtual Boolean CheckCn_0X00011107()
        {
            Boolean doesSucceded = true;

            // check every SubmoduleItemRef referring to a non-existing SubmoduleItems
            // Get all SubmoduleItems @IDs and add to List
            IEnumerable<XAttribute> submodules = this.Gsd.Descendants(NamespaceGsdDef + "SubmoduleItem").Attributes("ID");
            // remove nodes under Embedded
            Help.RemoveXAttributesUnderEmbedded(ref submodules, Nsmgr, this.Gsd);

            // Collapsed SubmoduleItem IDs. A repeated ID is reported as 0x00011107_1 at the
            // repeating attribute, and the list keeps one copy.
            List<String> submoduleIds = new List<String>();

            foreach (XAttribute submodule in submodules)
            {
                String id = Help.CollapseWhitespace(submodule.Value);
                // IDs are compared after collapsing whitespace, the same form used for the
                // reference targets below.
                if (submoduleIds.Contains(id))
                {
                    String message1 = Help.GetMessageString("M_0x00011107_1");
                    String xpathExpression = Help.GetXPath(submodule);
                    IXmlLineInfo nodeLine = submodule;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                        nodeLine.LinePosition, message1, xpathExpression, ReportCategories.KeyKeyref, "0x00011107_1");
                }
                else
                    submoduleIds.Add(id);
            }

            // Get all targets of SubmoduleItemRef and compare with list of SubmoduleItems
            submodules = this.Gsd.Descendants(NamespaceGsdDef + "SubmoduleItemRef").Attributes("SubmoduleItemTarget");
            // remove nodes under Embedded
            Help.RemoveXAttributesUnderEmbedded(ref submodules, Nsmgr, this.Gsd);

            // get SubmoduleItemRefs
            foreach (XAttribute submoduleRef in submodules)
            {
                //get the value of SubmoduleItemRef-target
                if (!submoduleIds.Contains(Help.CollapseWhitespace(submoduleRef.Value)))
                {
                    // An unknown target is reported only when the schema-version gate accepts the
                    // reference attribute.
                    if (Help.CheckSchemaVersion(submoduleRef, SupportedGsdmlVersion))
                    {
                        String message1 = Help.GetMessageString("M_0x00011107_2");
                        String xpathExpression = Help.GetXPath(submoduleRef);
                        IXmlLineInfo nodeLine = submoduleRef;

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                            nodeLine.LinePosition, message1, xpathExpression, ReportCategories.KeyKeyref, "0x00011107_2");
                    }
                }
            }
            return doesSucceded;
        }

        /// <summary>
        /// [CN] Check for correct usage of Writeable_IM_Records
        /// [priority] error
        /// </summary>
        protected virtual Boolean CheckCn_0X00011108()
        {
            // Every Writeable_IM_Records attribute on any element, matched by local name without a
            // namespace.
            IEnumerable<XAttribute> nodes = this.Gsd.Descendants().Attributes("Writeable_IM_Records");
            // remove nodes under Embedded
            Help.RemoveXAttributesUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            //get the value of the Writeable_IM_Records-attribute
            foreach (XAttribute writeableImRecord in nodes)
            {
                // Schema check confirmed size is at least 1
                List<ValueListHelper.ValueRangeT> wrimvlist = this.ValueListHelper.NormalizeValueList(writeableImRecord, Store);

                for (int i = 0; i < wrimvlist.Count; i++)
                {
                    // Every normalized range must lie within 1..15; for example "0..3" or "14..16"
                    // fails.
                    if ((wrimvlist[i].From < 1) || (wrimvlist[i].To > 15))
                    {
                        String message = Help.GetMessageString("M_0x00011108_1");
                        String xpath = Help.GetXPath(writeableImRecord);
                        IXmlLineInfo nodeLine = writeableImRecord;

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                            nodeLine.LinePosition, message, xpath, ReportCategories.TypeSpecific, "0x00011108_1");
                    }

                    // Any range covering 5 gives a second, separate error. "1..5" passes the bound
                    // test but is reported here, and so is "4..6".
                    if ((wrimvlist[i].From <= 5 && wrimvlist[i].To >= 5))
                    {
                        String message = Help.GetMessageString("M_0x00011108_2");
                        String xpath = Help.GetXPath(writeableImRecord);
                        IXmlLineInfo nodeLine = writeableImRecord;

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                            nodeLine.LinePosition, message, xpath, ReportCategories.TypeSpecific, "0x00011108_2");
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// [CN] Refers to backwards compatibility option, that GSD may be GSD v2.1 and still 
        /// claim GSD v2.3 file name extension.
        /// </summary>
        /// <param name="dap">DeviceAccessPointItem node</param>
        /// <returns>True when conformance class d is the only one referenced</returns>
        protected virtual Boolean IsConformanceClassDOnly(XElement dap)
        {
            // Always false in this class, so CheckCn_0X00011109 reports a missing RT_CLASS_1 on
            // every examined interface.
            return false;
        }
        /// <summary>
        /// [CN] PROFINET devices whose communication features are compliant to the real-time class 1 (RT_CLASS_1) shall conform to conformance class d, which includes conformance to real-time Class 1. 
        /// [priority] error prio 1
        /// </summary>
        protected virtual Boolean CheckCn_0X00011109()
        {
            String supportedRTClass = String.Empty;
            String supportedRTClasses = String.Empty;

            // Absolute path: only interfaces of DAPs in the DeviceAccessPointList are examined,
            // and Embedded nodes are removed below.
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(@"/gsddef:ISO15745Profile/gsddef:ProfileBody/gsddef:ApplicationProcess/gsddef:DeviceAccessPointList/gsddef:DeviceAccessPointItem/gsddef:SystemDefinedSubmoduleList/gsddef:InterfaceSubmoduleItem", Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            // allocate InterfaceSubmoduleItem for this DAP
            foreach (XElement interfaceSubmoduleItem in nodes)
            {
                IXmlLineInfo nodeLine = interfaceSubmoduleItem;

                // syntax of SupportedRT_Class? is already part of schema.
                supportedRTClass = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "SupportedRT_Class");
                supportedRTClasses = Help.GetAttributeValueFromXElement(interfaceSubmoduleItem, "SupportedRT_Classes");

                // Interfaces that carry only the legacy SupportedRT_Class attribute are not
                // examined.
                if (!string.IsNullOrEmpty(supportedRTClasses))
                {
                    // The three flags record which class tokens appear; they feed the
                    // missing-class test and the legacy consistency test below.
                    Boolean containsClass1 = false;
                    Boolean containsClass2 = false;
                    Boolean containsClass3 = false;

                    // Exact token comparison after splitting at semicolons; unknown tokens are
                    // ignored here.
                    String[] classSplitted = supportedRTClasses.Split((";").ToCharArray());

                    foreach (String str in classSplitted)
                    {
                        if (str == "RT_CLASS_1")
                            containsClass1 = true;
                        else if (str == "RT_CLASS_2")
                            containsClass2 = true;
                        else if (str == "RT_CLASS_3")
                            containsClass3 = true;
                    }

                    // The owning DAP is the interface's grandparent, and the virtual
                    // IsConformanceClassDOnly can exempt it from requiring RT_CLASS_1.
                    if (!containsClass1 && !IsConformanceClassDOnly(interfaceSubmoduleItem.Parent.Parent))
                    {
                        String message1 = Help.GetMessageString("M_0x00011109_1");
                        String xpathExpression = Help.GetXPath(interfaceSubmoduleItem);

                        Store.CreateAndAnnounceReport(ReportType_0X00011109, nodeLine.LineNumber,
                            nodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00011109_1");
                    }
                    // Declaring RT_CLASS_2 without RT_CLASS_3 is only a warning.
                    if (containsClass2 && !containsClass3)
                    {
                        String message1 = Help.GetMessageString("M_0x00011109_2");
                        String xpathExpression = Help.GetXPath(interfaceSubmoduleItem);

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, nodeLine.LineNumber,
                                nodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x00011109_2");
                    }

                    if (!String.IsNullOrEmpty(supportedRTClass))
                    {
                        // Legacy and new attributes must agree. Example:
                        // SupportedRT_Class="Class2" with
                        // SupportedRT_Classes="RT_CLASS_1;RT_CLASS_3" fails the Class2 test and
                        // gives 0x00011109_3 in the General category. Class1 together with only
                        // RT_CLASS_1 passes.
                        if (((supportedRTClass == "Class1") && (containsClass2 || containsClass3)) ||
                            ((supportedRTClass == "Class2") && !containsClass2) ||
                            ((supportedRTClass == "Class3") && !containsClass3))
                        {
                            String message1 = Help.GetMessageString("M_0x00011109_3");
                            String xpathExpression = Help.GetXPath(interfaceSubmoduleItem);

                            Store.CreateAndAnnounceReport(ReportType_0X00011109, nodeLine.LineNumber,
                                nodeLine.LinePosition, message1, xpathExpression, ReportCategories.General, "0x00011109_3");
                        }
                    }
                }
             }
            return true;
        }

        // #cmt# [CN 0x0001119A] PowerBudgetControlSupported must not be used if FiberOpticTypes is not present
        protected virtual Boolean CheckCn_0X0001119A()
        {
            Boolean doesSucceded = true;

            //find PortSubmoduleItems where FiberOpticTypes is not present but PowerBudgetControlSupported is there
            String xpathExpression = "//gsddef:DeviceAccessPointItem/gsddef:SystemDefinedSubmoduleList/gsddef:PortSubmoduleItem" +
                "[not(@FiberOpticTypes) and (@PowerBudgetControlSupported)]";

            // Only the presence of the attribute matters. PowerBudgetControlSupported, with any
            // value, on a DAP port without FiberOpticTypes gives a warning; ports under modules
            // are not selected.
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(xpathExpression, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            foreach (XElement node in nodes)
            {
                String message = Help.GetMessageString("M_0x0001119A_1");
                String xpath = Help.GetXPath(node);

                IXmlLineInfo nodeLine = node;
                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, nodeLine.LineNumber,
                    nodeLine.LinePosition, message, xpath, ReportCategories.TypeSpecific, "0x0001119A_1");
            }

            return doesSucceded;
        }

        // #cmt# [CN 0x0001119B] Length attribute is mandatory if DataType attribute="OctetString" or "VisibleString"
        protected virtual Boolean CheckCn_0X0001119B()
        {
            // Selects DataItems of extended channel additional values whose data type needs a
            // length, according to the inherited DataTypesRequiresLength predicate, and which have
            // no Length attribute. The message quotes the data type.
            String xpath = String.Format("(//gsddef:ProfileExtChannelDiagItem | //gsddef:ExtChannelDiagItem)/gsddef:ExtChannelAddValue/gsddef:DataItem[not(@Length) and {0}]", DataTypesRequiresLength);
            IEnumerable<XElement> errorDataItem = this.Gsd.XPathSelectElements(xpath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref errorDataItem, Nsmgr, this.Gsd);
            foreach (XElement resultNode in errorDataItem)
            {
                String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001119B_1"),
                    Help.GetAttributeValueFromXElement(resultNode, "DataType"));
                String path = Help.GetXPath(resultNode);
                IXmlLineInfo nodeLine = resultNode;

                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                    nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x0001119B_1");
            }

            return true;
        }

        // #cmt# [CN 0x0001119C] Length of ExtChannelAddValue must be 4 octets
        protected virtual Boolean CheckCn_0X0001119C()
        {
            Boolean doesSucceded = true;

            IEnumerable<XElement> rootNodes = this.Gsd.XPathSelectElements("//gsddef:ExtChannelAddValue", Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref rootNodes, Nsmgr, this.Gsd);

            foreach (XElement node in rootNodes)
            {
                // Sum of the DataItem octets of one ExtChannelAddValue; it must be exactly 4.
                UInt32 sum = 0;

                IEnumerable<XElement> nodes = node.Elements(NamespaceGsdDef + "DataItem");
                foreach (XElement node2 in nodes)
                {
                    // Length is read for every item, but it counts only when the data type yields
                    // no bit length.
                    String length = Help.GetAttributeValueFromXElement(node2, "Length");
                    String type = Help.GetAttributeValueFromXElement(node2, "DataType");

                    UInt32 helper = 0;
                    if (!string.IsNullOrEmpty(length))
                        helper = XmlConvert.ToUInt32(length);

                    // The data type's bit length divided by 8 overrides Length when it is not
                    // zero. Integer division makes bit lengths below 8 count as 0, leaving Length
                    // or 0. Example: two items whose types give 16 bits each sum to 4 and pass.
                    // One 16-bit item plus one item with Length 1 and a type giving 0 bits sum to
                    // 3 and are reported.
                    UInt32 helperB = (Help.GetBitLengthFromDataItemType(type)) / 8;
                    if (helperB != 0) helper = helperB;

                    sum = sum + helper;
                }

                // Both too few and too many octets are reported, and the message quotes the sum
                // found.
                if (sum != 4)
                {
                    String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001119C_1"), sum);
                    String path = Help.GetXPath(node);

                    IXmlLineInfo nodeLine = node;
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                        nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x0001119C_1");
                }
            }
            return doesSucceded;
        }

        // #cmt# [CN 0x0001119D] ProfileExtChannelDiagItem in ChannelDiagItem is not allowed -> use ExtChannelDiagItem
        protected virtual Boolean CheckCn_0X0001119D()
        {
            Boolean doesSucceded = true;

            String xpath = "//gsddef:ChannelDiagItem/gsddef:ExtChannelDiagList/gsddef:ProfileExtChannelDiagItem";
            // Each ProfileExtChannelDiagItem below a plain ChannelDiagItem gets a warning. The
            // same element below a ProfileChannelDiagItem is not selected.
            IEnumerable<XElement> extChannelDiagItems = this.Gsd.XPathSelectElements(xpath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref extChannelDiagItems, Nsmgr, this.Gsd);

            foreach (XElement extChannelDiagItem in extChannelDiagItems)
            {
                String message = Help.GetMessageString("M_0x0001119D_2");
                String path = Help.GetXPath(extChannelDiagItem);
                IXmlLineInfo nodeLine = extChannelDiagItem;

                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, nodeLine.LineNumber,
                    nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x0001119D_2");
            }
            return doesSucceded;
        }

        // #cmt# [CN 0x119E] Check that the formatstring inside Value attributes of Text elements refers to an existing id in ExtChannelAddValue/DataItem
        protected virtual Boolean CheckCn_0X0001119E()
        {
            Boolean doesSucceded = true;

            // Get all ExtChannelAddValue elements of ProfileExtChannelDiagItem and ExtChannelDiagItem
            String xpath = "(//gsddef:ProfileExtChannelDiagItem | //gsddef:ExtChannelDiagItem)/gsddef:ExtChannelAddValue";
            // For each ExtChannelAddValue, the placeholders in the texts of its owner's Name must
            // refer to DataItem Ids of that same value. An optional format character after a colon
            // must fit the DataItem's type.
            IEnumerable<XElement> extChannelDiagItems = this.Gsd.XPathSelectElements(xpath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref extChannelDiagItems, Nsmgr, this.Gsd);

            foreach (XElement extChannelDiagItem in extChannelDiagItems)
            {
                // Get all DataItem ids and their data types, store them in lists
                IList<Byte> extAddValueHelpers = new List<Byte>();
                // Ids and types are stored in two parallel lists, so an index found in the Id list
                // selects the matching type.
                IList<String> extAddValueHelperType = new List<String>();
                IEnumerable<XElement> dataItems = extChannelDiagItem.Descendants(NamespaceGsdDef + "DataItem");
                foreach (XElement item in dataItems)
                {
                    // The Id text is read with XmlConvert.ToByte, which accepts decimal 0..255.
                    String extDataItemID = Help.GetAttributeValueFromXElement(item, "Id");
                    String extDataItemType = Help.GetAttributeValueFromXElement(item, "DataType");
                    extAddValueHelpers.Add(XmlConvert.ToByte(extDataItemID));
                    extAddValueHelperType.Add(extDataItemType);
                }

                // get parent name Element and specific Text element
                XElement extChannelDiagItemParent = extChannelDiagItem.Parent;
                // Name of the ProfileExtChannelDiagItem or ExtChannelDiagItem that owns this
                // ExtChannelAddValue; its TextId links to the Text elements.
                XElement extChannelDiagItemParentName = extChannelDiagItemParent.Element(NamespaceGsdDef + "Name");
                //get its ID assignment
                String extChannelDiagItemParentTextId = Help.GetAttributeValueFromXElement(extChannelDiagItemParentName, "TextId");

                // beginning at root get all PrimaryLanguage/Language elements
                IEnumerable<XElement> textNode = this.Gsd.Descendants().Where(x => x.Name.LocalName == "PrimaryLanguage" || x.Name.LocalName == "Language");
                // remove nodes under Embedded
                Help.RemoveXElementsUnderEmbedded(ref textNode, Nsmgr, this.Gsd);

                // Every PrimaryLanguage and Language element is searched, matched by local name in
                // any namespace, so each translation is checked and reported separately.
                foreach (XElement resultNode in textNode)
                {
                    // search the Text element with the ID taken from above
                    XElement resultList = Help.GetElementById(resultNode, "./gsddef:Text", "TextId", extChannelDiagItemParentTextId, Nsmgr);
                    // A language that has no Text with this TextId is skipped.
                    if (resultList == null) continue;

                    // in the id item try to interpret the "{1}" like items, "{"="{{}" is a starter signal
                    String textValue = Help.GetAttributeValueFromXElement(resultList, "Value");

                    int searchPointer = 0;

                    // Help.FindIdInText moves searchPointer through the text and sets it to -1
                    // when scanning is finished.
                    while (searchPointer != -1)
                    {
                        Boolean foundDelimiterWithoutStart = false;
                        // The out flag reports an opening or closing brace found where a
                        // placeholder could not start or end.
                        String foundID = Help.FindIdInText(textValue, ref searchPointer, out foundDelimiterWithoutStart);

                        // opening or closing parenthesis where closing was expected
                        if (foundDelimiterWithoutStart)
                        {
                            // generate error
                            String constructStyleIDDeclaration = "{index[:formatString]}";
                            String errorMessage = String.Format(CultureInfo.InvariantCulture,
                                Help.GetMessageString("M_0x0001119E_3"), textValue, constructStyleIDDeclaration);
                            String pathExpression = Help.GetXPath(resultList.Attribute("Value"));

                            IXmlLineInfo nodeLine = resultList.Attribute("Value");
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                nodeLine.LinePosition, errorMessage, pathExpression, ReportCategories.TypeSpecific, "0x0001119E_3");
                        }

                        // check if the found id can be found in ExtChannelAddValue/DataItem
                        if (!String.IsNullOrEmpty(foundID) && searchPointer != -1)
                        {
                            // The placeholder id must be an Id of a DataItem in this same
                            // ExtChannelAddValue; byte.Parse reads it as decimal.
                            if (!extAddValueHelpers.Contains(byte.Parse(foundID, CultureInfo.InvariantCulture)))
                            {
                                String errorMessage = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001119E_1"),
                                    extChannelDiagItemParentTextId, foundID);
                                String pathExpression = Help.GetXPath(resultList.Attribute("Value"));

                                IXmlLineInfo nodeLine = resultList.Attribute("Value");
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                    nodeLine.LinePosition, errorMessage, pathExpression, ReportCategories.TypeSpecific, "0x0001119E_1");
                            }
                            else
                            {
                                // A colon at searchPointer introduces a one-character format code
                                // read from the next position, which also advances searchPointer.
                                // Example: "{1:d}" checks d against the data type of DataItem Id 1
                                // through Help.DoesFormatAndDataTypeMatch.
                                if (textValue.Substring(searchPointer, 1) == ":")     // is there a formatstyle parameter applied
                                {
                                    String formatStyle = textValue.Substring(++searchPointer, 1);
                                    // IndexOf returns the first position of the id, so when Ids
                                    // repeat, the type of the first such DataItem is used.
                                    int index = extAddValueHelpers.IndexOf(byte.Parse(foundID, CultureInfo.InvariantCulture));
                                    String type = extAddValueHelperType[index];          // get href-IDs data type
                                    if (!Help.DoesFormatAndDataTypeMatch(formatStyle, type))
                                    {
                                        // error
                                        String errorMessage = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001119E_2"),
                                            extChannelDiagItemParentTextId, foundID, formatStyle, type);
                                        String pathExpression = Help.GetXPath(resultList.Attribute("Value"));

                                        IXmlLineInfo nodeLine = resultList.Attribute("Value");
                                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                            nodeLine.LinePosition, errorMessage, pathExpression, ReportCategories.TypeSpecific, "0x0001119E_2");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return doesSucceded;
        }

        /// <summary>
        /// Check if the submodule provides writeable IM records 1..3 or 1..4
        /// </summary>
        /// <param name="submoduleItem">submodule element</param>
        /// <returns>True when there are writeable IM records available</returns>
        protected bool SubmoduleHasImRecords(XElement submoduleItem)
        {
            // A null argument stands for a missing submodule, for example a DAP without an
            // InterfaceSubmoduleItem.
            if (submoduleItem == null)
            {
                return false;
            }
            else
            {
                // Reads the submodule's own Writeable_IM_Records attribute; nothing is inherited
                // from the DAP.
                XAttribute imAttr = submoduleItem.Attribute("Writeable_IM_Records");
                List<ValueListHelper.ValueRangeT> imRecords = this.ValueListHelper.NormalizeValueList(imAttr, Store);

                // exactly one value range is tested 
                if (imRecords.Count != 1)
                {
                    // anomaly: not a single element specified. Quitting.
                    return false;
                }
                else if ((imRecords[0].From == 1) && (imRecords[0].To == 3 || imRecords[0].To == 4))
                {
                    // Accepted only as exactly one normalized range, "1..3" or "1..4"; "1..2" or
                    // "2..4" return false.
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Check if direct or indirect submodule from DAP provides writeable IM records
        /// </summary>
        /// <param name="dap">DAP element</param>
        /// <returns>True when there are writeable IM records available</returns>
        protected bool WriteableImRecordsAvailable(XElement dap)
        {
            // check virtual submodules
            string path = @"./gsddef:VirtualSubmoduleList/gsddef:VirtualSubmoduleItem";
            // Search order: virtual submodules, the interface submodule, port submodules, then
            // fixed pluggable submodules. The first submodule with IM records 1..3 or 1..4 ends
            // the search.
            IEnumerable<XElement> virtualSubmodules = dap.XPathSelectElements(path, Nsmgr);
            foreach(XElement virtualSub in virtualSubmodules)
            {
                if(SubmoduleHasImRecords(virtualSub))
                {
                    return true;
                }
            }

            // check interface submodule
            
            path = @"./gsddef:SystemDefinedSubmoduleList/gsddef:InterfaceSubmoduleItem";
            XElement interfaceSubmod = dap.XPathSelectElement(path, Nsmgr);
            // A DAP without an interface submodule passes null, which gives false.
            if (SubmoduleHasImRecords(interfaceSubmod))
            {
                return true;
            }

            // check port submodules
            path = @"./gsddef:SystemDefinedSubmoduleList/gsddef:PortSubmoduleItem";
            IEnumerable<XElement> portSubmodules = dap.XPathSelectElements(path, Nsmgr);
            foreach ( XElement portSub in portSubmodules)
            {
                if (SubmoduleHasImRecords(portSub))
                {
                    return true;
                }
            }

            // check useable submodules
            path = @"./gsddef:UseableSubmodules/gsddef:SubmoduleItemRef";
            IEnumerable<XElement> usableSubmodules = dap.XPathSelectElements(path, Nsmgr);

            path = @"//gsddef:SubmoduleList/gsddef:SubmoduleItem | //gsddef:SubmoduleList/gsddef:PortSubmoduleItem";
            foreach(XElement usableSub in usableSubmodules)
            {
                // Only references with FixedInSubslots are considered; references with only
                // AllowedInSubslots or UsedInSubslots do not count.
                string subslots = Help.GetAttributeValueFromXElement(usableSub, "FixedInSubslots");
                if (!string.IsNullOrEmpty(subslots))
                {
                    XElement plugSubModItem;

                    string target = Help.CollapseWhitespace(Help.GetAttributeValueFromXElement(usableSub, "SubmoduleItemTarget"));
                    // The target is looked up first among pluggable submodules, then among
                    // pluggable port submodules. When both miss, plugSubModItem stays null and the
                    // reference is skipped.
                    if (!PluggableSubmoduleItems.TryGetValue(target, out plugSubModItem))
                        PluggablePortSubmoduleItems.TryGetValue(target, out plugSubModItem);
                    if (plugSubModItem == null)
                        continue;
                    if (SubmoduleHasImRecords(plugSubModItem))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// #cn 0x000111A0 - Writeable IM records must be supported if PNIO version is 2.31 or higher 
        /// </summary>
        /// <returns>CheckSucceeded</returns>
        protected virtual Boolean CheckCn_0X000111A0()
        {
            String xpath = "//gsddef:DeviceAccessPointItem";
            IEnumerable<XElement> daps = this.Gsd.XPathSelectElements(xpath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref daps, Nsmgr, this.Gsd);

            // loop all DeviceAccessPointItems
            foreach (XElement node in daps)
            {
                // PNIO_Version as parsed by GetPnioVersion. A DAP whose parsed version is at least
                // 2.31 must offer writeable IM records somewhere reachable, and the report quotes
                // the DAP ID.
                double version = GetPnioVersion(Help.GetAttributeValueFromXElement(node, "PNIO_Version"));
                if (version >= 2.31)
                {
                    if (!WriteableImRecordsAvailable(node))
                    {
                        if (Help.CheckSchemaVersion(node, SupportedGsdmlVersion))
                        {
                            String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x000111A0_1"),
                                Help.GetAttributeValueFromXElement(node, "ID"));
                            String path = Help.GetXPath(node);
                            IXmlLineInfo nodeLine = node;

                            Store.CreateAndAnnounceReport(ReportType_0X000111A0, nodeLine.LineNumber,
                                nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x000111A0_1");
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// #cn 0x000111A1 - Filter token lists for unknown tokens
        /// </summary>
        /// <returns>CheckSucceeded</returns>
        protected virtual Boolean CheckCn_0X000111A1()
        {
            // XPathEvaluate on a union of attribute paths returns an untyped enumerable. The cast
            // to XAttribute depends on AttributesWithTokenList selecting attributes only.
            IEnumerable<XAttribute> attributes = ((System.Collections.IEnumerable)this.Gsd.XPathEvaluate(AttributesWithTokenList, Nsmgr)).Cast<XAttribute>();
            // remove nodes under Embedded
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, this.Gsd);

            // for all attributes in this list
            foreach (XAttribute attribute in attributes)
            {
                // Every report for this attribute uses the attribute's own position.
                IXmlLineInfo nodeLine = attribute;

                // get the value
                String value = attribute.Value;
                // if empty value, skip this step
                if (String.IsNullOrEmpty(value)) continue;

                // for all tokens found by the semicolon separator
                List<String> items = new List<String>(value.Split((";").ToCharArray()));
                // Sorting puts equal tokens next to each other, so a duplicate is found by
                // comparing neighbours. Example: "DCP;LOCAL;DCP" sorts to DCP, DCP, LOCAL and
                // reports 0x000111A1_1 once.
                items.Sort();
                Boolean oneItemTwice = false;
                // Compares each token with its successor; the loop stops one before the end, so a
                // single-token list is never compared.
                for (int i = 0; i < items.Count - 1; i++)
                {
                    if (items[i] == items[i + 1])
                    {
                        // remove it
                        oneItemTwice = true;
                        // Dropping one copy of the pair means the token validation below does not
                        // report the same unknown token twice for that pair.
                        items.Remove(items[i]);
                    }
                }

                if (oneItemTwice)
                {
                    //insert as error
                    String message = Help.GetMessageString("M_0x000111A1_1");
                    String path = Help.GetXPath(attribute);

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                        nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x000111A1_1");
                }

                // The indexer throws KeyNotFoundException for an attribute name with no registered
                // tokens, so the XPath and the dictionary must stay in step.
                IList<String> validValues = AttributeTokenDictionary[attribute.Name.LocalName];

                // A file named for a newer GSDML version than this checker may use tokens unknown
                // here, so then only one known token is required; otherwise every token must be
                // known. Example: SupportedRT_Classes "RT_CLASS_1;RT_CLASS_X" passes in a newer
                // file, but in a V2.1 file it reports 0x000111A1_2 naming RT_CLASS_X.
                if (Help.IsHigherVersion(FileNameGsdmlVersion, SupportedGsdmlVersion))
                {
                    // if this is higher version, need at least one valid value
                    Boolean atLeatOneValidToken = false;

                    // The first known token ends the scan.
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (validValues.Contains(items[i]))
                        {
                            atLeatOneValidToken = true;
                            break;
                        }
                    }
                    if (!atLeatOneValidToken)
                    {
                        if (Help.CheckSchemaVersion(attribute, SupportedGsdmlVersion))
                        {
                            //insert as warning
                            String message = Help.GetMessageString("M_0x000111A1_3");
                            String path = Help.GetXPath(attribute);

                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, nodeLine.LineNumber,
                                nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x000111A1_3");
                        }
                    }
                }
                else
                {
                    // if this is same version or lower than schema version -> then all tokens must be legal
                    for (int i = 0; i < items.Count; i++)
                    {
                        // One warning per unknown token, each gated by the schema version.
                        if (!validValues.Contains(items[i]))
                        {
                            if (Help.CheckSchemaVersion(attribute, SupportedGsdmlVersion))
                            {
                                //insert as warning
                                String message = String.Format(CultureInfo.InvariantCulture,
                                    Help.GetMessageString("M_0x000111A1_2"), items[i], attribute.Name);
                                String path = Help.GetXPath(attribute);

                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, nodeLine.LineNumber,
                                    nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x000111A1_2");
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// #cn 0x000111A2 - API in ProfileChannelDiagItem and ProfileExtChannelDiagItem must be identical
        /// </summary>
        /// <returns>CheckSucceeded</returns>
        protected virtual Boolean CheckCn_0X000111A2()
        {
            String xPath = "//gsddef:ProfileChannelDiagItem";
            String subChannelXPath = "./*/gsddef:ProfileExtChannelDiagItem";

            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(xPath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            // loop all ChannelDiagItems and their ExtChannelDiagItems
            foreach (XElement DIItem in nodes)
            {
                String API = Help.GetAttributeValueFromXElement(DIItem, "API");
                UInt32 assignedAPI = XmlConvert.ToUInt32(API);
                IEnumerable<XElement> subDIList = DIItem.XPathSelectElements(subChannelXPath, Nsmgr);
                foreach (XElement subDIItem in subDIList)
                {
                    // APIs are parsed as decimal unsigned integers on both sides before they are
                    // compared.
                    String subAPI = Help.GetAttributeValueFromXElement(subDIItem, "API");
                    UInt32 assignedSubAPI = XmlConvert.ToUInt32(subAPI);

                    // Comparing parsed numbers means "07" and "7" count as the same API.
                    if (assignedAPI != assignedSubAPI)
                    {
                        if (Help.CheckSchemaVersion(subDIItem, SupportedGsdmlVersion))
                        {
                            String message = Help.GetMessageString("M_0x000111A2_1");

                            String path = Help.GetXPath(subDIItem);

                            IXmlLineInfo nodeLine = subDIItem;
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x000111A2_1");
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// #cn 0x000111A3 - API==0 is not allowed in ChannelDiagItem, ExtChannelDiagItem and UnitDiagItem
        /// </summary>
        /// <returns>CheckSucceeded</returns>
        protected virtual Boolean CheckCn_0X000111A3()
        {
            // check for API==0 
            String xPath = "//gsddef:ChannelDiagList/gsddef:ProfileChannelDiagItem[@API = 0] | ";
            xPath += "//gsddef:ExtChannelDiagList/gsddef:ProfileExtChannelDiagItem[@API = 0] | ";
            xPath += "//gsddef:UnitDiagTypeList/gsddef:ProfileUnitDiagTypeItem[@API = 0]";

            // The XPath compares API numerically with 0, so any text whose numeric value is 0 is
            // selected.
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(xPath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            // loop all assigned APIs
            foreach (XElement node in nodes)
            {
                String message1 = Help.GetMessageString("M_0x000111A3_1");

                String xpathExpression = Help.GetXPath(node.Attribute("API"));

                // The error points at the API attribute rather than at the item element.
                IXmlLineInfo nodeLine = node.Attribute("API");
                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                    nodeLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x000111A3_1");
            }

            return true;
        }

        /// <summary>
        /// [CN 0x000111A4] Check if the values of one attribute use supported values for the DAP PNIO version
        /// </summary>
        /// <returns>CheckSucceeded</returns>
        protected virtual Boolean CheckOneAttributeWithValueList(XAttribute attribute, List<ValueListHelper.ValueRangeT> values, XElement portSubmodule, String attributeName)
        {
            // Picks the value list that applies to the port's PNIO version and checks the
            // attribute's normalized values against it. The version starts as the one read from
            // the file-name GSDML version. A port in a DAP's SystemDefinedSubmoduleList uses that
            // DAP's PNIO_Version; a pluggable port uses the lowest version among the DAPs using
            // it. For newer file versions one matching value suffices; otherwise every value must
            // match, reported per value.
            String version = String.Empty;
            // Fallback version, used when the port's DAP has no PNIO_Version or the port is not
            // linked to any DAP.
            double pnioVersion = GetPnioVersion(FileNameGsdmlVersion);
            double version1;
            String path = Help.GetXPath(attribute);
            IXmlLineInfo nodeLine = attribute;
            String attrName = attribute.Name.LocalName;

            // find PNIO version of the DAP(s) of the port submodule
            if (portSubmodule != null)
                if (portSubmodule.Name.LocalName == "PortSubmoduleItem")
            {
                // A port in a SystemDefinedSubmoduleList has its DAP as grandparent. Any other
                // grandparent means a pluggable port from a submodule list.
                XElement dapItem = portSubmodule.Parent.Parent;
                if (dapItem.Name.LocalName == "DeviceAccessPointItem")
                {
                    if (!String.IsNullOrEmpty(Help.GetAttributeValueFromXElement(dapItem, "PNIO_Version")))
                        pnioVersion = GetPnioVersion(Help.GetAttributeValueFromXElement(dapItem, "PNIO_Version"));
                }
                else
                {
                    pnioVersion = FindMinPnioVersionForPluggablePortSubmodule(portSubmodule);
                    // 0 means no DAP version was found, so the file-name version is used again.
                    if (pnioVersion == 0)
                    {
                        pnioVersion = GetPnioVersion(FileNameGsdmlVersion);
                    }
                }
            }   

            // verify all versions to identify applicable value list
            Boolean lastIteration = false;
            Boolean versionsVisited = false;
            // The indexer throws if attributeName has no value list, so both property XPaths and
            // the Define method must list the same names.
            string attrValue = AttributeValueListDictionary[attributeName];
            int multiFlagIndex = attrValue.IndexOf("-", System.StringComparison.InvariantCulture);
            // A "-" marks the first token as a version marker; versionsVisited later appends " or
            // PNIO" to the messages.
            if (multiFlagIndex >= 0)
                versionsVisited = true;
            // until a matching normalized value list is found or until all versions/value lists are evaluated
            while (!lastIteration)
            {
                // if pos == -1 then no other "version/value list" -> 
                if (multiFlagIndex == -1)
                    lastIteration = true;
                else
                {
                    // else values 
                    int minusIndex = attrValue.IndexOf(" ", System.StringComparison.InvariantCulture);
                    // With the marker at index 0, e.g. "-v2.3 0 5 ...", the first space sits at
                    // index 5, so Substring(1, 4) yields "v2.3". The text after that space becomes
                    // the candidate list.
                    version = attrValue.Substring(multiFlagIndex + 1, minusIndex - 1);
                    version1 = GetPnioVersion(version);
                    attrValue = attrValue.Substring(minusIndex + 1);
                    multiFlagIndex = attrValue.IndexOf("-", System.StringComparison.InvariantCulture);

                    // A port version above the marked version switches to the list stored under
                    // the extended key, e.g. "MAUTypes-v2.3", and any marker in that list is
                    // followed on the next pass. Otherwise the remainder applies, and the loop
                    // ends once no "-" is left.
                    if (pnioVersion > version1)
                    {
                        string attributeNameExtended = attributeName + "-" + version;
                        attrValue = AttributeValueListDictionary[attributeNameExtended];
                        multiFlagIndex = attrValue.IndexOf("-", System.StringComparison.InvariantCulture);
                    }
                }
            }
            List<ValueListHelper.ValueRangeT> referenceList;
            // Parses the chosen list text into ranges for the membership tests below.
            ValueListHelper.NormalizeValueList(attrValue, out referenceList);

            // if there was an higher GSDML Version
            if (Help.IsHigherVersion(FileNameGsdmlVersion, SupportedGsdmlVersion))
            {
                // Newer file version: one value inside any range of the list is enough, and the
                // three nested loops stop at the first hit.
                Boolean atLeatOneMatchingGsdmlDependentValue = false;

                // at least one value has to match
                for (int i = 0; i < values.Count; i++)
                {
                    // Every single value of every range is tested, so a wide range is enumerated
                    // one value at a time.
                    for (UInt32 index = values[i].From; index <= values[i].To; index++)
                    {
                        for (int j = 0; j < referenceList.Count; j++)
                        {
                            if ((index >= referenceList[j].From) && (index <= referenceList[j].To))
                            {
                                atLeatOneMatchingGsdmlDependentValue = true;
                                break;
                            }
                        }
                        if (atLeatOneMatchingGsdmlDependentValue)
                        {
                            break;
                        }
                    }
                    if (atLeatOneMatchingGsdmlDependentValue)
                    {
                        break;
                    }
                }
                // With no matching value at all, a single warning is issued for the whole
                // attribute.
                if (!atLeatOneMatchingGsdmlDependentValue)
                {
                    if (Help.CheckSchemaVersion(attribute, SupportedGsdmlVersion))
                    {
                        String message = Help.GetMessageString("M_0x000111A4_1");

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, nodeLine.LineNumber,
                            nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x000111A4_1");
                    }
                }
            }
            else
            {
                String pnio = string.Empty;
                // Tells the reader of the message that the list depended on the PNIO version.
                if (versionsVisited)
                    pnio = " or PNIO";
                // check that all values match the value list for the PNIO version of the DAP

                for (int i = 0; i < values.Count; i++)
                {
                    for (UInt32 index = values[i].From; index <= values[i].To; index++)
                    {
                        Boolean atLeatOneMatchingPNIODependentValue = false;

                        // Values up to the end of the list's last range are tested one by one, and
                        // each missing value is reported separately. A value beyond that end
                        // reports the whole attribute range once and leaves that range. Example
                        // with list "0 5 10..13 15..18 21..26 29..31 46 54" and range 50..60: 50
                        // to 53 are each reported, 54 matches, and 55 lies beyond 54, so "50..60"
                        // is reported once.
                        if (index <= referenceList[referenceList.Count - 1].To)
                        {
                            for (int j = 0; j < referenceList.Count; j++)
                            {
                                if ((index >= referenceList[j].From) && (index <= referenceList[j].To))
                                {
                                    atLeatOneMatchingPNIODependentValue = true;
                                    break;
                                }
                            }
                            if (!atLeatOneMatchingPNIODependentValue)
                            {
                                if (Help.CheckSchemaVersion(attribute, SupportedGsdmlVersion))
                                {
                                    String message = String.Format(Help.GetMessageString("M_0x000111A4_2"), index, attrName, pnio);

                                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, nodeLine.LineNumber,
                                        nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x000111A4_2");
                                }
                            }
                        }
                        else
                        {
                            // A single value beyond the list end is quoted by itself, e.g. 100.
                            if (values[i].From == values[i].To)
                            {
                                //insert as warning
                                if (Help.CheckSchemaVersion(attribute, SupportedGsdmlVersion))
                                {
                                    String message = String.Format(Help.GetMessageString("M_0x000111A4_2"), index, attrName, pnio);

                                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, nodeLine.LineNumber,
                                        nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x000111A4_2");
                                }
                            }
                            else
                            {
                                // A range is quoted as From..To so that the message names the
                                // whole range in one report.
                                string range = string.Format("{0}..{1}", values[i].From, values[i].To);
                                if (Help.CheckSchemaVersion(attribute, SupportedGsdmlVersion))
                                {
                                    //insert as warning
                                    String message = String.Format(Help.GetMessageString("M_0x000111A4_2"), range, attrName, pnio);

                                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, nodeLine.LineNumber,
                                        nodeLine.LinePosition, message, path, ReportCategories.TypeSpecific, "0x000111A4_2");
                                }
                            }
                            break;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// [CN 0x000111A4] Check if @values of MAUTypes and FiberOpticTypes use supported values for PNIO version
        /// </summary>
        /// <returns>CheckSucceeded</returns>
        protected virtual Boolean CheckCn_0X000111A4()
        {
            // get the list of all attributes, which have value lists depending on PNIO version
            IEnumerable<XAttribute> attributes = ((System.Collections.IEnumerable)this.Gsd.XPathEvaluate(AttributesWithValueList, Nsmgr)).Cast<XAttribute>();
            // remove nodes under Embedded
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, this.Gsd);

            // loop all attributes found
            foreach (XAttribute attribute in attributes)
            {
                List<ValueListHelper.ValueRangeT> values = this.ValueListHelper.NormalizeValueList(attribute, Store);

                // The attribute's parent is passed as the port submodule, since both selected
                // attributes sit on PortSubmoduleItem.
                CheckOneAttributeWithValueList(attribute, values, attribute.Parent, attribute.Name.LocalName);
            }

            return true;
        }

        /// <summary>
        /// Convert internal enumeration for optic types to internal value list values
        /// </summary>
        /// <param name="mauTypeStr">Enumeration value</param>
        /// <returns>Values according to declaration given in schema file</returns>
        /// <remarks>schema defines in valuerange-v2.3.inc in MAUTypes-v2.3 type</remarks>
        protected virtual UInt16 MapMauTypeStringToValue(String mauTypeStr)
        {
            //see 4.7.2.4.5 PortSubmoduleItem attributes
            // mapping to enumeration values
            UInt16 mauType = 0;
            // Unknown tokens, an empty string included, map to 0. For example, "1000BASETFD" gives
            // 30 and "100BASETXFD" gives 16.
            switch (mauTypeStr)
            {
                case "100BASETXFD":
                    mauType = 16;
                    break;
                case "100BASEFXFD":
                    mauType = 18;
                    break;
                case "1000BASEXFD":
                    mauType = 22;
                    break;
                // 23 - 1000BASEXHD
                case "1000BASELXFD":
                    mauType = 24;
                    break;
                // 25 - 1000BASELXHD
                case "1000BASESXFD":
                    mauType = 26;
                    break;
                // 27 - 1000BASESXHD
                case "1000BASETFD":
                    mauType = 30;
                    break;
                case "10GigBASEFX":
                    mauType = 31;
                    break;
                default:
                    //Unknown MAU type
                    break;
            }
            return mauType;
        }

        /// <summary>
        /// [CN 0x000111A5]MAUType must use a defined token in attribute MAUTypes in a set and this fit together to the defined range. Version 2.1 or higher need attribute MAUTypes
        /// [priority] warning for lower versions, other minor error
        /// </summary>
        protected virtual Boolean CheckCn_0X000111A5()
        {
            // loop all PortSubmoduleItems whose MAUType and MAUTypes are present
            String xpath = "//gsddef:PortSubmoduleItem[@MAUType and @MAUTypes]";

            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(xpath, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            // and check on what gsdml version available and where to find port submodule

            foreach (XElement node in nodes)
            {
                // The check applies only to ports whose RequiredSchemaVersion parses below 2.1.
                // That version is read from the port itself when it sits in a SubmoduleList, and
                // otherwise from the DAP or module owning its list.
                double version = 0;
                //detect Portsubmodule in module or in device as parent
                XElement parent = node.Parent;

                // check for SubmoduleList
                if (parent.Name.LocalName == "SubmoduleList")
                    version = GetPnioVersion(Help.GetAttributeValueFromXElement(node, "RequiredSchemaVersion"));
                else
                {
                    XElement parent2 = parent.Parent;
                    version = GetPnioVersion(Help.GetAttributeValueFromXElement(parent2, "RequiredSchemaVersion"));
                }

                // if version >= 2.1 then this rule need not to be checked - schema checks the presence of MAUTypes
                if (version >= 2.1) continue;
                String mAUType = Help.GetAttributeValueFromXElement(node, "MAUType");
                // The MAUType token becomes a number that must lie within the MAUTypes ranges; for
                // example "100BASEFXFD" gives 18. An unknown token maps to 0 and passes only if
                // MAUTypes contains 0.
                UInt16 auType = MapMauTypeStringToValue(mAUType);

                // generate an error if enumeration is out of MAU type
                XAttribute mAUTypes = node.Attribute("MAUTypes");
                List<ValueListHelper.ValueRangeT> mautpes = this.ValueListHelper.NormalizeValueList(mAUTypes, Store);

                // The report is placed on the MAUType attribute, with the overridable severity
                // ReportType_0X000111A5.
                if (!ValueListHelper.IsValueInValueList(auType, mautpes))
                {
                    // generate message
                    String message1 = Help.GetMessageString("M_0x000111A5_1");
                    String xpathExpression = Help.GetXPath(node.Attribute("MAUType"));

                    IXmlLineInfo nodeLine = node.Attribute("MAUType");
                    Store.CreateAndAnnounceReport(ReportType_0X000111A5, nodeLine.LineNumber, nodeLine.LinePosition,
                        message1, xpathExpression, ReportCategories.TypeSpecific, "0x000111A5_1");
                }
            }

            return true;
        }

        /// <summary>
        /// [CN 0x000111A6] [Priority] Error [Target] Device or Common
        /// The subslots in AllowedInSubslots, UsedInSubslots and FixedInSubslots of a SubmoduleItemRef must not
        /// overlap the subslots of the virtual submodules and of the interface and port submodules of the same module or DAP.
        /// In modules with only one virtual submodule without FixedInSubslots they must not contain the value 1.
        /// </summary>
        protected virtual Boolean CheckCn_0X000111A6()
        {
            Boolean doesSucceded = true;

            // find all SubmoduleItemRefs
            string xPath = @"./gsddef:VirtualSubmoduleList/gsddef:VirtualSubmoduleItem";
            string xPathInterfacePort = @"./gsddef:SystemDefinedSubmoduleList/gsddef:InterfaceSubmoduleItem | ./gsddef:SystemDefinedSubmoduleList/gsddef:PortSubmoduleItem";

            // Every AllowedInSubslots, UsedInSubslots and FixedInSubslots attribute of a
            // SubmoduleItemRef is checked against the subslots that its owner's virtual, interface
            // and port submodules occupy.
            IEnumerable<XAttribute> attributes = this.Gsd.Descendants(NamespaceGsdDef + "UseableSubmodules").Elements(NamespaceGsdDef + "SubmoduleItemRef").Attributes().
                Where(attribute => attribute.Name.LocalName == "AllowedInSubslots" || attribute.Name.LocalName == "UsedInSubslots" || attribute.Name.LocalName == "FixedInSubslots");
            // remove nodes under Embedded
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, this.Gsd);

            foreach (XAttribute attrib in attributes)
            {
                // step up to module or DAP
                XElement moduleOrDap = attrib.Parent.Parent.Parent;

                // The owner is three levels up: from the attribute to its SubmoduleItemRef, then
                // to UseableSubmodules, then to the DAP or module.
                List<XElement> virtSubmodRefs = moduleOrDap.XPathSelectElements(xPath, Nsmgr).ToList();
                // Interface and port submodules are taken from the owner's
                // SystemDefinedSubmoduleList only.
                IEnumerable<XElement> useabSubmodRefs = moduleOrDap.XPathSelectElements(xPathInterfacePort, Nsmgr);

                // loop all submodules of this DAP/Module
                foreach (XElement virtSub in virtSubmodRefs)
                {
                    XAttribute Fix = virtSub.Attribute("FixedInSubslots");
                    if (Fix != null)
                    {
                        // Overlap with a virtual submodule's fixed subslots is error 0x000111A6_1,
                        // placed at the reference attribute.
                        SubslotListsDisjunct(Fix, attrib, true, "0x000111A6_1");
                    }
                    else
                    {
                        // A lone virtual submodule without FixedInSubslots occupies subslot 1, so
                        // the reference list must not contain 1. With two or more virtual
                        // submodules this test is skipped.
                        if (virtSubmodRefs.Count == 1)
                        {
                            // The reference attribute is normalized again for each virtual
                            // submodule it is compared with.
                            List<ValueListHelper.ValueRangeT> AIS = this.ValueListHelper.NormalizeValueList(attrib, Store);
                            UInt32 val = 1;
                            if (ValueListHelper.IsValueInValueList(val, AIS))
                            {
                                //insert as error
                                String message = String.Format(CultureInfo.InvariantCulture,
                                    Help.GetMessageString("M_0x000111A6_2"),
                                    attrib.Name.LocalName);
                                String xpath = Help.GetXPath(attrib);

                                IXmlLineInfo nodeLine = attrib;
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                    nodeLine.LinePosition, message, xpath, ReportCategories.PlugRules, "0x000111A6_2");
                            }
                        }
                    }
                }

                foreach (XElement useabSub in useabSubmodRefs)
                {
                    XAttribute Subl = useabSub.Attribute("SubslotNumber");
                    if (Subl != null)
                    {
                        // Interface and port subslot numbers must not overlap the reference list;
                        // an overlap is error 0x000111A6_3.
                        SubslotListsDisjunct(Subl, attrib, true, "0x000111A6_3");
                    }
                    else
                    {
                        // An interface without SubslotNumber occupies 0x8000, so the list must not
                        // contain that value. A port without SubslotNumber is not checked.
                        if (useabSub.Name.LocalName == "InterfaceSubmoduleItem")
                        {
                            List<ValueListHelper.ValueRangeT> AIS = this.ValueListHelper.NormalizeValueList(attrib, Store);
                            // 0x8000 is 32768, the value an interface takes when SubslotNumber is
                            // absent, as in CheckCn_0X00010136.
                            UInt32 val = 0x8000;
                            if (ValueListHelper.IsValueInValueList(val, AIS))
                            {
                                //insert as error
                                String message = String.Format(CultureInfo.InvariantCulture,
                                    Help.GetMessageString("M_0x000111A6_4"),
                                    attrib.Name.LocalName);
                                String xpath = Help.GetXPath(attrib);

                                IXmlLineInfo nodeLine = attrib;
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, nodeLine.LineNumber,
                                    nodeLine.LinePosition, message, xpath, ReportCategories.PlugRules, "0x000111A6_4");
                            }
                        }
                    }
                }
            }
            return doesSucceded;
        }


        /// <summary>
        /// [CN]0x000111A7 - ChannelMaintenance="QD" is only allowed if the ExtChannelDiagList is present.
        /// [priority] minor error
        /// </summary>
        protected virtual Boolean CheckCn_0X000111A7()
        {
            String tempXpathExpression = "(//gsddef:ChannelDiagList/gsddef:ChannelDiagItem | //gsddef:ChannelDiagList/gsddef:ProfileChannelDiagItem)[@MaintenanceAlarmState]";
            IEnumerable<XElement> nodes = this.Gsd.XPathSelectElements(tempXpathExpression, Nsmgr);
            // remove nodes under Embedded
            Help.RemoveXElementsUnderEmbedded(ref nodes, Nsmgr, this.Gsd);

            foreach (XElement node in nodes)
            {
                //loop all ChannelDiagItem/@MaintenanceAlarmState != empty
                String mas = Help.GetAttributeValueFromXElement(node, "MaintenanceAlarmState");

                List<String> valueList = new List<string>();
                // An absent or empty MaintenanceAlarmState gives an empty list and no report.
                if (!string.IsNullOrEmpty(mas))
                    valueList = new List<string>(mas.Split((";").ToCharArray()));

                // Exact token match after splitting: "MR;QD" contains QD, while "QDX" does not.
                if (valueList.Contains("QD"))
                {
                    //check if next ExtChannelDiagList is present
                    if (node.XPathSelectElement("gsddef:ExtChannelDiagList", Nsmgr) == null)
                    {
                        if (Help.CheckSchemaVersion(node, SupportedGsdmlVersion))
                        {
                            //insert as minor error
                            String message = Help.GetMessageString("M_0x000111A7_1");

                            String xpath = Help.GetXPath(node);

                            IXmlLineInfo nodeLine = node;
                            // The minor error is placed on the diagnosis item that declares QD.
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtMinorError, nodeLine.LineNumber,
                                nodeLine.LinePosition, message, xpath, ReportCategories.TypeSpecific, "0x000111A7_1");
                        }
                    }
                }
            }

            return true;
        }

        protected virtual Boolean Check_CN_0x000111A8()
        {
            // Collects ten kinds of token-list attributes by local name, two of them only on
            // SynchronisationMode or MediaRedundancy elements. Three independent text tests then
            // follow, and one attribute can get all three errors.
            IEnumerable<XAttribute> addressAssignments = this.Gsd.Descendants().Attributes("AddressAssignment");
            IEnumerable<XAttribute> applicationClasses = this.Gsd.Descendants().Attributes("ApplicationClass");
            IEnumerable<XAttribute> protocols = this.Gsd.Descendants(NamespaceGsdDef + "SynchronisationMode").Attributes("SupportedSyncProtocols");
            IEnumerable<XAttribute> maintenanceStates = this.Gsd.Descendants().Attributes("MaintenanceAlarmState");
            IEnumerable<XAttribute> roles = this.Gsd.Descendants(NamespaceGsdDef + "MediaRedundancy").Attributes("SupportedRole");
            IEnumerable<XAttribute> rtClasses = this.Gsd.Descendants().Attributes("SupportedRT_Classes");
            IEnumerable<XAttribute> imModeInRtClasses = this.Gsd.Descendants().Attributes("IsochroneModeInRT_Classes");
            IEnumerable<XAttribute> supportedProtocols = this.Gsd.Descendants().Attributes("SupportedProtocols");
            IEnumerable<XAttribute> supportedMibs = this.Gsd.Descendants().Attributes("SupportedMibs");
            IEnumerable<XAttribute> optFeatures = this.Gsd.Descendants().Attributes("F_SupportedParameters");

            // The concatenation order only affects the order in which reports appear.
            IEnumerable<XAttribute> allAttributes = (((((((((addressAssignments.Concat(applicationClasses))
                .Concat(protocols))
                .Concat(maintenanceStates))
                .Concat(roles))
                .Concat(rtClasses))
                .Concat(imModeInRtClasses))
                .Concat(supportedProtocols))
                .Concat(supportedMibs))
                .Concat(optFeatures));

            Help.RemoveXAttributesUnderEmbedded(ref allAttributes, Nsmgr, this.Gsd);

            if (allAttributes == null) return true;
            foreach (XAttribute xa in allAttributes)
            {
                String val = xa.Value;
                // The characters [ \ ] ^ and the backquote lie between the upper-case and
                // lower-case letters in ASCII, and any of them in these values is an error.
                if (val.IndexOfAny(@"[\]^`".ToCharArray()) >= 0)
                {
                    //insert as error
                    String message1 = Help.GetMessageString("M_0x000111A8_1");
                    String xpathExpression = Help.GetXPath(xa);

                    IXmlLineInfo errorLine = xa;
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, errorLine.LineNumber,
                        errorLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x000111A8_1");
                }
                // A leading or trailing separator, as in ";DCP" or "DCP;", is an error.
                if ((val.StartsWith(";")) || (val.EndsWith(";")))
                {
                    //insert as error
                    String message1 = Help.GetMessageString("M_0x000111A8_2");
                    String xpathExpression = Help.GetXPath(xa);

                    IXmlLineInfo errorLine = xa;
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, errorLine.LineNumber,
                        errorLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x000111A8_2");
                }
                // An empty token between two separators, as in "DCP;;DHCP", is an error.
                if (val.Contains(";;"))
                {
                    //insert as error
                    String message1 = Help.GetMessageString("M_0x000111A8_3");
                    String xpathExpression = Help.GetXPath(xa);

                    IXmlLineInfo errorLine = xa;
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, errorLine.LineNumber,
                        errorLine.LinePosition, message1, xpathExpression, ReportCategories.TypeSpecific, "0x000111A8_3");
                }
            }
            return true;
        }
        #endregion Protected
    }
}
