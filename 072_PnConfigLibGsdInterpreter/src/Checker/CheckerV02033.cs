/*
 * Checks GSDML device descriptions against the rules added for schema version V2.33, building on
 * CheckerV02032. Each override calls the base first, so inherited entries exist before this level
 * adds or removes its own: the token-attribute XPath, the check IDs, the description tables and
 * the schema file name. Each check queries Gsd, drops nodes through Help's embedded filters, tests
 * a rule and reports through Store.CreateAndAnnounceReport when Help.CheckSchemaVersion accepts
 * the node. Checks 0x00033003 and 0x00033009 share FindAllUseableSubmodulesOfDap, which needs the
 * PluggableSubmoduleItems, PluggableModuleItems and ModuleRefToSubmoduleDictionary lookups to be
 * filled beforehand.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using GSDIBase;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    /// <summary>
    /// Checker for GSDML V2.33; every virtual hook it overrides runs the CheckerV02032 version
    /// first and then applies this version's additions, so a subclass inherits the combined tables.
    /// </summary>
    internal class CheckerV02033 : CheckerV02032
    {
        /// <summary>
        /// Extends the inherited XPath so the Type attribute of Observer elements counts as a
        /// token-list attribute; its token DigitalInput is defined in
        /// DefineAttributeTokenDescriptions under the key Type.
        /// </summary>
        protected override string AttributesWithTokenList
        {
            get
            {
                // The " | " separator is the XPath union operator, so the result selects every
                // node the base expression selected plus each Observer/@Type in the gsddef
                // namespace.
                string retVal = base.AttributesWithTokenList + " | //gsddef:Observer/@Type";
                return retVal;
            }
        }

        /// <summary>
        /// gibt den Schemadateinamen der von diesem Checker unterstützten gsdml-Version zurück
        /// </summary>
        /// <returns>Dateiname</returns>
        public override string GetSchemaFileName()
        {
            // Schema file used to validate documents handled by this checker; it belongs to the
            // same version that the constructor passes to SetSupportedGsdmlVersion.
            return "gsdml-deviceprofile-v2.33.xsd";
        }

        /// <summary>
        /// Registriert alle für diesen Checker gültigen Checks mit Name (= String) anstatt ErrorCode (= Int32)
        /// </summary>
        /// <returns>Sollte immer <c>true</c> sein</returns>
        protected override bool RegisterChecks()
        {
            // The base registration runs first so the inherited check IDs are already in Checks;
            // this override only appends and passes the base result through unchanged.
            bool retVal = base.RegisterChecks();

            // Guards against a base that left Checks unset, so the Add calls below never run on a
            // null list.
            if (Checks == null)
                Checks = new List<string>();

            // Check IDs introduced at this level, appended after the inherited ones.
            Checks.Add("0x00033000");
            Checks.Add("0x00033001");
            Checks.Add("0x00033002");
            Checks.Add("0x00033003");
            Checks.Add("0x00033005");
            Checks.Add("0x00033006");
            Checks.Add("0x00033007");
            Checks.Add("0x00033009");

            return retVal;
        }

        /// <summary>
        /// deregistriert obsolete Checks
        /// </summary>
        /// <returns><c>false</c> bei Fehlern</returns>
        protected override bool DeregisterObsoleteChecks()
        {
            // The base removals run first, then two inherited check IDs are taken out of Checks
            // for this version.
            bool retVal = base.DeregisterObsoleteChecks();
            try
            {
                // Removing an ID that is not in a List is not an error; only a
                // NotSupportedException, as a read-only collection throws, turns the result to
                // false.
                Checks.Remove("0x00012114");
                Checks.Remove("0x00030030");
            }
            catch (NotSupportedException)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Konstruktor<br/>
        /// initialisiert Checker
        /// </summary>
        public CheckerV02033()
        {
            // Sets SupportedGsdmlVersion, which every check below passes to
            // Help.CheckSchemaVersion before it reports anything.
            SetSupportedGsdmlVersion("V2.33");
        }

        /// <summary>
        /// definiert den beschreibenden Text für jeden Element-Typ, der unter CheckerV0100.ElementDescriptions im Check-Code aufgrund dessen Name ausgewertet werden kann
        /// </summary>
        protected override void DefineElementDescriptions()
        {
            // ElementDescriptions is a static table on CheckerV0100, shared by all checker
            // instances; the base call fills the inherited entries before the three V2.33 element
            // names are added.
            base.DefineElementDescriptions();

            // Each entry maps an element name to the attribute whose value describes that element,
            // e.g. a MeasurementItem is described by its Number.
            CheckerV0100.ElementDescriptions.Add("EnergySavingModeItem", "ID");
            CheckerV0100.ElementDescriptions.Add("MeasurementItem", "Number");
            CheckerV0100.ElementDescriptions.Add("Observer", "Type");
        }

        /// <summary>
        /// definiert die beschreibenden Texte für die Tokens von Attributen, die mit mehreren Werten belegt werden können
        /// </summary>
        protected override void DefineAttributeTokenDescriptions()
        {
            base.DefineAttributeTokenDescriptions();

            // The indexer relies on the base call having already created the SupportedRole token
            // list; this version adds Off to it, the token whose position CheckCn_0X00033000
            // checks.
            IList<string> l = AttributeTokenDictionary["SupportedRole"];
            l.Add("Off");

            // New token list for the Type attribute selected by the XPath branch added in
            // AttributesWithTokenList; DigitalInput is its one token and the value
            // CheckCn_0X00033007 looks for.
            IList<string> l2 = new List<string>();
            l2.Add("DigitalInput");
            AttributeTokenDictionary.Add("Type", l2);
        }

        #region check methods

        /// <summary>
        /// Check Cn_0X00033000
        /// </summary>
        protected virtual bool CheckCn_0X00033000()
        {
            // Checks every MediaRedundancy SupportedRole list that contains the Off token: Off
            // must come first and must not stand alone. The result stays true; findings reach the
            // caller only through Store.
            bool retVal = true;
            // Attributes() yields only elements that carry SupportedRole, so MediaRedundancy
            // elements without it are never visited.
            IEnumerable<XAttribute> SupportedRoleList = Gsd.Descendants(NamespaceGsdDef + GsdConst.Elem_MediaRedundancy).Attributes(GsdConst.Attr_SupportedRole);
            // The sequence is replaced through the ref parameter before the loop enumerates it, so
            // filtered attributes produce no reports.
            Help.RemoveXAttributesUnderEmbedded(ref SupportedRoleList, Nsmgr, Gsd);
            foreach (XAttribute x in SupportedRoleList)
            {
                // An empty attribute value leaves the list empty, so IndexOf returns -1 and the
                // attribute is skipped.
                List<string> values = new List<string>();
                // GSDML-B-3051-PNCORE
                if (!String.IsNullOrEmpty(x.Value))
                    values = new List<string>(x.Value.Split(";".ToCharArray()));
                // Tokens come from a plain split on ';' with no trimming, so matching is exact and
                // a token with a leading space does not match. IndexOf finds the first Off only,
                // so a list holding Off twice, first and second, passes both tests.
                int offIndex = values.IndexOf(GsdConst.Value_Off);
                if (offIndex != -1)
                {
                    // Example: for two tokens with Off second, offIndex is 1 and error
                    // 0x00033000_1 is reported; with Off first the index is 0 and this test
                    // passes.
                    if (offIndex != 0)
                    {
                        if (Help.CheckSchemaVersion(x, SupportedGsdmlVersion))
                        {
                            string errText = Help.GetMessageString("M_0x00033000_1");
                            string xpath = Help.GetXPath(x);
                            IXmlLineInfo info = x;
                            // Error:This value must have the first position in the list.
                            Store.CreateAndAnnounceReport(
                                GSDI.ReportTypes.GsdrtError, 
                                info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033000_1");
                        }
                    }
                    // A count of one here means the list holds Off alone. A single token is always
                    // at index 0, so this and the position error never both fire for one
                    // attribute.
                    if (values.Count == 1)
                    {
                        if (Help.CheckSchemaVersion(x, SupportedGsdmlVersion))
                        {
                            string errText = Help.GetMessageString("M_0x00033000_2");
                            string xpath = Help.GetXPath(x);
                            IXmlLineInfo info = x;
                            Store.CreateAndAnnounceReport(
                                GSDI.ReportTypes.GsdrtError, 
                                info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033000_2");

                            // Error:A list containing token 'Off' must also contain at least one other token.
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Check Cn_0X00033001
        /// </summary>
        /// <reference>GSDML-B-3320-PNCORE / GSDML-B-3330-PNCORE</reference>
        protected virtual bool CheckCn_0X00033001()
        {
            // Reports each SynchronisationMode whose SupportedSyncProtocols includes the PTCP
            // token while its parent element does not declare DelayMeasurementSupported as true; a
            // missing attribute counts as false.
            bool retVal = true;
            IEnumerable<XElement> synchronisationModeList = from x in Gsd.Descendants(NamespaceGsdDef + GsdConst.Elem_SynchronisationMode)
                                                            where x.Attribute(GsdConst.Attr_SupportedSyncProtocols) != null
                                                            select x;
            // Filters the selection through the ref parameter before the loop, as in the other
            // checks.
            Help.RemoveXElementsUnderEmbedded(ref synchronisationModeList, Nsmgr, Gsd);
            foreach (XElement r in synchronisationModeList)
            {
                IList<string> values = new List<string>();
                XAttribute attribSupportedSyncProtocols = r.Attribute(GsdConst.Attr_SupportedSyncProtocols);
                if (attribSupportedSyncProtocols != null)
                {
                    if (!String.IsNullOrEmpty(attribSupportedSyncProtocols.Value))
                        values = new List<string>(attribSupportedSyncProtocols.Value.Split(";".ToCharArray()));
                }

                // The split is exact and case-sensitive, so only a token equal to
                // GsdConst.Value_PTCP selects the element for the test below.
                if (!values.Contains(GsdConst.Value_PTCP))
                    continue;

                // The parent of SynchronisationMode is taken as the access point item, and its
                // attribute decides the rule.
                XElement deviceAccessPointItem = r.Parent;
                bool delayMeasurementSupported = false;
                XAttribute delayMeasurementSupportedAttr = deviceAccessPointItem.Attribute(GsdConst.Attr_DelayMeasurementSupported);
                // XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws
                // FormatException on any other text.
                if (delayMeasurementSupportedAttr != null)
                    delayMeasurementSupported = XmlConvert.ToBoolean(deviceAccessPointItem.Attribute(GsdConst.Attr_DelayMeasurementSupported).Value);
                if (!delayMeasurementSupported)
                {
                    // The version gate uses the access point, while the report points at the
                    // SupportedSyncProtocols attribute that holds the PTCP token.
                    if (Help.CheckSchemaVersion(deviceAccessPointItem, SupportedGsdmlVersion))
                    {
                        string errText = Help.GetMessageString("M_0x00033001_1");
                        string xpath = Help.GetXPath(r.Attribute(GsdConst.Attr_SupportedSyncProtocols));
                        IXmlLineInfo info = r.Attribute(GsdConst.Attr_SupportedSyncProtocols);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033001_1");

                        // Der im Attribut "@SupportedSyncProtocols" des Ressource Block PTCP angegebene Wert "PTCP" ist nicht zulässig, wenn im Attribut "@DelayMeasurementSupported" des DeviceAccessPointItem der Wert "false" angegeben wird.
                    }
                }
            }
            // retVal is never changed, so the check returns true; findings are known only through
            // Store.
            bool retValTmp = retVal;
            return retValTmp;
        }

        /// <summary>
        /// Check Cn_0X00033002
        /// </summary>
        protected virtual bool CheckCn_0X00033002()
        {
            // Two independent passes require DeviceAccessSupported and NumberOfDeviceAccessAR to
            // agree: true needs the count, and the count needs true. An item with neither
            // attribute is selected by neither query and is not reported.
            bool retVal = true;
            // 1st
            IEnumerable<XElement> deviceAccessPointItemList1 = from x in Gsd.Descendants(NamespaceGsdDef + GsdConst.Elem_DeviceAccessPointItem)
                                                               where x.Attribute(GsdConst.Attr_DeviceAccessSupported) != null
                                                               select x;
            Help.RemoveXElementsUnderEmbedded(ref deviceAccessPointItemList1, Nsmgr, Gsd);

            foreach (XElement r in deviceAccessPointItemList1)
            {
                string deviceSupported = Help.GetAttributeValueFromXElement(r, GsdConst.Attr_DeviceAccessSupported);
                // Example: DeviceAccessSupported="true" without NumberOfDeviceAccessAR gives
                // 0x00033002_1 on the item, while "false" without it gives nothing in this pass.
                bool value = XmlConvert.ToBoolean(deviceSupported);
                if (value)
                {
                    XAttribute attrNumberOfDeviceAccessAR = r.Attribute(GsdConst.Attr_NumberOfDeviceAccessAR);
                    if (attrNumberOfDeviceAccessAR == null)
                    {
                        if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                        {
                            string errText = Help.GetMessageString("M_0x00033002_1");
                            // Error:For DeviceAccessSupported='true' the optional attribute 'NumberOfDeviceAccessAR' must be set
                            string xpath = Help.GetXPath(r);
                            IXmlLineInfo info = r;
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, 
                                errText, xpath, ReportCategories.TypeSpecific, "0x00033002_1");
                        }
                    }
                }
            }

            // 2nd
            IEnumerable<XElement> deviceAccessPointItemList2 = from x in Gsd.Descendants(NamespaceGsdDef + GsdConst.Elem_DeviceAccessPointItem)
                                                               where x.Attribute(GsdConst.Attr_NumberOfDeviceAccessAR) != null
                                                               select x;
            // The second pass filters a fresh selection, this time of items that carry
            // NumberOfDeviceAccessAR.
            Help.RemoveXElementsUnderEmbedded(ref deviceAccessPointItemList2, Nsmgr, Gsd);

            foreach (XElement r in deviceAccessPointItemList2)
            {
                XAttribute attrDeviceAccessSupport = r.Attribute(GsdConst.Attr_DeviceAccessSupported);
                // An access point with NumberOfDeviceAccessAR but no DeviceAccessSupported counts
                // as false and is reported at NumberOfDeviceAccessAR.
                bool value = attrDeviceAccessSupport != null && XmlConvert.ToBoolean(attrDeviceAccessSupport.Value);
                // When DeviceAccessSupported exists the report points at it, because that value
                // conflicts with the count.
                XAttribute reportAttr = attrDeviceAccessSupport ?? r.Attribute(GsdConst.Attr_NumberOfDeviceAccessAR);
                // Example: DeviceAccessSupported="false" with NumberOfDeviceAccessAR="2" gives
                // 0x00033002_2 on the DeviceAccessSupported attribute.
                if (!value)
                {
                    if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                    {
                        string errText = Help.GetMessageString("M_0x00033002_2");
                        string xpath = Help.GetXPath(reportAttr);
                        // Error:For DeviceAccessSupported='false' the optional attribute 'NumberOfDeviceAccessAR' should not be set
                        IXmlLineInfo info = reportAttr;
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, 
                            errText, xpath, ReportCategories.TypeSpecific, "0x00033002_2");
                    }
                }
            }
            bool retValTmp = retVal;
            return retValTmp;
        }

        /// <summary>
        /// Collects the submodule elements reachable from one access point in three stages. First
        /// come its own VirtualSubmoduleList items, then the SubmoduleItemRef targets under
        /// UseableSubmodules. Last, for each ModuleItemRef under UseableModules, it adds that
        /// module's virtual submodule items and the submodules ModuleRefToSubmoduleDictionary holds
        /// for the ref. Only the second stage skips elements already in the list, so a submodule
        /// reached through two module refs appears twice. The list is empty when none of the three
        /// children exist.
        /// </summary>
        protected virtual IList<XElement> FindAllUseableSubmodulesOfDap(XElement dap)
        {
            IList<XElement> retVal = new List<XElement>();

            // retrieve submoduleItems from VirtualSubmoduleList
            XElement virtSubEl = dap.Element(NamespaceGsdDef + GsdConst.Elem_VirtualSubmoduleList);
            if (virtSubEl != null)
            {
                IEnumerable<XElement> virtSubmoduleItems = virtSubEl.Elements(NamespaceGsdDef + GsdConst.Elem_VirtualSubmoduleItem);
                foreach (XElement virtSubmoduleItem in virtSubmoduleItems)
                {
                    retVal.Add(virtSubmoduleItem);
                }
            }

            // retrieve submoduleItems from useableSubmodules
            XElement useableSubmodulesEl = dap.Element(NamespaceGsdDef + GsdConst.Elem_UseableSubmodules);
            if (useableSubmodulesEl != null)
            {
                IEnumerable<XElement> useableSubmoduleItemRefs = useableSubmodulesEl.Elements(NamespaceGsdDef + GsdConst.Elem_SubmoduleItemRef);
                foreach (XElement useableSubmoduleItemRef in useableSubmoduleItemRefs)
                {
                    // Whitespace is collapsed first, so spacing variations in the attribute do not
                    // lead to a different lookup key.
                    string submoduleItemTargetRef = Help.GetAttributeValueFromXElement(useableSubmoduleItemRef, GsdConst.Attr_SubmoduleItemTarget);
                    // delete whitespaces
                    submoduleItemTargetRef = Help.CollapseWhitespace(submoduleItemTargetRef);
                    XElement temp;
                    PluggableSubmoduleItems.TryGetValue(submoduleItemTargetRef, out temp);
                    // A target with no entry in PluggableSubmoduleItems is skipped silently here.
                    if (temp == null)
                        continue;
                    XElement submoduleItemTagert = temp;
                    // no double xelements!
                    if (!retVal.Contains(submoduleItemTagert))
                        retVal.Add(submoduleItemTagert);
                }
            }

            // retrieve submoduleItems from plugged modules
            XElement usableModules = dap.Element(NamespaceGsdDef + GsdConst.Elem_UseableModules);
            // Without UseableModules there is nothing left to add, and the code below dereferences
            // usableModules, so returning here avoids a NullReferenceException.
            if (usableModules == null)
                return retVal; // important!

            IEnumerable<XElement> moduleItemRefs = usableModules.Elements(NamespaceGsdDef + GsdConst.Elem_ModuleItemRef);
            foreach (XElement moduleItemRef in moduleItemRefs)
            {
                string moduleItemTargetRef = Help.GetAttributeValueFromXElement(moduleItemRef, GsdConst.Attr_ModuleItemTarget);
                // delete whitespaces
                moduleItemTargetRef = Help.CollapseWhitespace(moduleItemTargetRef);
                XElement temp;
                // Same lookup rule as for submodules: the collapsed target must be a key of
                // PluggableModuleItems, otherwise the module ref adds nothing.
                PluggableModuleItems.TryGetValue(moduleItemTargetRef, out temp);
                if (temp == null)
                    continue;
                XElement moduleItemTagert = temp;

                XElement virtualSubmoduleList = moduleItemTagert.Element(NamespaceGsdDef + GsdConst.Elem_VirtualSubmoduleList);
                if (virtualSubmoduleList != null)
                {
                    IEnumerable<XElement> virtSubmoduleItems = virtualSubmoduleList.Elements(NamespaceGsdDef + GsdConst.Elem_VirtualSubmoduleItem);
                    foreach (XElement virtSubmoduleItem in virtSubmoduleItems)
                    {
                        retVal.Add(virtSubmoduleItem);
                    }
                }
                IList<XElement> submoduleList;
                // This dictionary is keyed by the ModuleItemRef element itself, not by the module,
                // so the submodules added depend on which reference led to the module.
                if (ModuleRefToSubmoduleDictionary.TryGetValue(moduleItemRef, out submoduleList))
                {
                    foreach (XElement subItem in submoduleList)
                        retVal.Add(subItem);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Check Cn_0X00033003<br/>
        /// </summary>
        /// <example>Input data: A device with reporting system interface and its own submodules must inform the host about changes to the reporting system.</example>
        protected virtual bool CheckCn_0X00033003()
        {
            // For every access point whose first InterfaceSubmoduleItem declares ReportingSystem,
            // at least one submodule usable with it must carry ReportingSystemEvents; otherwise a
            // minor error is reported on the access point.
            bool retVal = true;
            // Element() returns the first matching child only, so a ReportingSystem under a second
            // InterfaceSubmoduleItem is not seen by this filter.
            IEnumerable<XElement> devAccPointItemList = 
                (Gsd.Descendants(NamespaceGsdDef + GsdConst.Elem_DeviceAccessPointItem).Where(x =>
                x.Element(NamespaceGsdDef + GsdConst.Elem_SystemDefinedSubmoduleList) != null &&
                x.Element(NamespaceGsdDef + GsdConst.Elem_SystemDefinedSubmoduleList).Element(NamespaceGsdDef + GsdConst.Elem_InterfaceSubmoduleItem) != null &&
                x.Element(NamespaceGsdDef + GsdConst.Elem_SystemDefinedSubmoduleList).Element(NamespaceGsdDef + GsdConst.Elem_InterfaceSubmoduleItem).Element(NamespaceGsdDef + GsdConst.Elem_ReportingSystem) != null));

            Help.RemoveXElementsUnderEmbedded(ref devAccPointItemList, Nsmgr, Gsd);
            foreach (XElement r in devAccPointItemList)
            {
                bool found = false;
                // Collect all submodule items usable with this devAccPointItem
                IList<XElement> allPluggableSubModuleItems = FindAllUseableSubmodulesOfDap(r);
                foreach (XElement submoduleItem in allPluggableSubModuleItems)
                {
                    // The search stops at the first submodule with ReportingSystemEvents;
                    // duplicates in the list only cost extra iterations.
                    if (submoduleItem.Element(NamespaceGsdDef + GsdConst.Elem_ReportingSystemEvents) != null)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                    {
                        string errText = Help.GetMessageString("M_0x00033003_1");
                        string xpath = Help.GetXPath(r);
                        IXmlLineInfo info = r;
                        // Reported as GsdrtMinorError, unlike the other checks here, which use
                        // GsdrtError or GsdrtWarning.
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtMinorError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033003_1");
                    }
                }
            }
            bool retValTmp = retVal;
            return retValTmp;
        }

        /// <summary>
        /// Check Cn_0X00033005
        /// </summary>
        /// <reference>PNIO-DeviceProfile-Spec-AppClass_PE-1_23_20201006.pdf / PNIO-DeviceProfile-Spec-AppClass_PE-Changelog-Matrix_07_03_2021.pdf</reference>
        protected virtual bool CheckCn_0X00033005()
        {
            // Checks each Profienergy element's EntityClass, EntitySubclass, EnergySavingModeList,
            // MeasurementList and MeasurementItem Number against its ProfileVersion through eleven
            // numbered rules, so one element can get several reports.
            bool retVal = true;
            IEnumerable<XElement> profienergyList = Gsd.Descendants(NamespaceGsdDef + GsdConst.Elem_Profienergy);
            Help.RemoveXElementsUnderEmbedded(ref profienergyList, Nsmgr, Gsd);
            foreach (XElement r in profienergyList)
            {
                // The rules compare the numeric value GetPnioVersion returns against the
                // thresholds 1.1 and 1.2.
                double profileVersion = GetPnioVersion(Help.GetAttributeValueFromXElement(r, GsdConst.Attr_ProfileVersion));
                XAttribute attrEntityClass = r.Attribute(GsdConst.Attr_EntityClass);
                // Missing attributes become empty strings, so an absent and an empty EntityClass
                // or EntitySubclass are treated alike.
                string entitiyClass = String.Empty;
                if (attrEntityClass != null)
                    entitiyClass = attrEntityClass.Value;
                XAttribute attrEntitiySubclass = r.Attribute(GsdConst.Attr_EntitySubclass);
                string entitiySubclass = String.Empty;
                if (attrEntitiySubclass != null)
                    entitiySubclass = attrEntitiySubclass.Value;
                XElement energySavingModeList = r.Element(NamespaceGsdDef + GsdConst.Elem_EnergySavingModeList);
                XElement measurementList = r.Element(NamespaceGsdDef + GsdConst.Elem_MeasurementList);

                // A

                // 1. 
                // GSD.xsd guarantees that EntityClass primitive type is correct
                if (String.IsNullOrEmpty(entitiyClass) && profileVersion >= 1.1) // emtpy string means inquire none of class 1/2/3 support (GSD.xsd)
                {
                    if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                    {
                        // Rules 1 and 2 report at ProfileVersion, since the version decides
                        // whether EntityClass is required or forbidden; e.g. with 1.0 any
                        // EntityClass gives _2, and with 1.1 an empty one gives _1, so each
                        // element gets at most one of the two.
                        XAttribute profileVersionAttribute = r.Attribute(GsdConst.Attr_ProfileVersion);
                        IXmlLineInfo info = profileVersionAttribute;
                        string errText = Help.GetMessageString("M_0x00033005_1");
                        string xpath = Help.GetXPath(profileVersionAttribute);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033005_1");
                    }
                }

                // 2. 
                if (!String.IsNullOrEmpty(entitiyClass) && profileVersion < 1.1)
                {
                    if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                    {
                        XAttribute attrProfileVersion = r.Attribute(GsdConst.Attr_ProfileVersion);
                        IXmlLineInfo info = attrProfileVersion;
                        string errText = Help.GetMessageString("M_0x00033005_2");
                        string xpath = Help.GetXPath(attrProfileVersion);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033005_2");
                    }
                }

                // 3.
                // EntitiyClass subclassification only exists after V1.2
                if (String.IsNullOrEmpty(entitiySubclass) && profileVersion >= 1.2 && (entitiyClass == "Class1" || entitiyClass == "Class3"))
                {
                    // Rules 3 and 4 split on version and class: at 1.2 or later, Class1 and Class3
                    // need EntitySubclass, and every other case must leave it empty. Example: 1.2
                    // with Class3 and no subclass gives _3, while 1.1 with Class1 and a subclass
                    // gives _4, as does 1.2 with Class2 and a subclass. Class names compare
                    // case-sensitively.
                    if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                    {
                        IXmlLineInfo info = r;
                        string errText = Help.GetMessageString("M_0x00033005_3");
                        string xpath = Help.GetXPath(r);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033005_3");
                    }
                }

                // 4.
                // EntitiyClass subclassification does not exist before V1.2
                if (!String.IsNullOrEmpty(entitiySubclass) && (profileVersion < 1.2 || (entitiyClass != "Class1" && entitiyClass != "Class3")))
                {
                    if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                    {
                        IXmlLineInfo info = r;
                        string errText = Help.GetMessageString("M_0x00033005_4");
                        string xpath = Help.GetXPath(r);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033005_4");
                    }
                }

                // 5.
                if (energySavingModeList == null && (entitiyClass == "Class1" || entitiyClass == "Class3"))
                {
                    // Rules 5 to 8 tie lists to classes: Class1 and Class3 need
                    // EnergySavingModeList and Class2 must not have one; Class2 and Class3 need
                    // MeasurementList and Class1 must not have one. An empty or unlisted class
                    // triggers none of them.
                    if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                    {
                        // attrEntityClass is non-null here because matching Class1 or Class3
                        // requires the attribute to exist.
                        IXmlLineInfo info = attrEntityClass;
                        string errText = Help.GetMessageString("M_0x00033005_5");
                        string xpath = Help.GetXPath(attrEntityClass);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033005_5");
                    }
                }

                // 6.
                if (energySavingModeList != null && entitiyClass == "Class2")
                {
                    if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                    {
                        IXmlLineInfo info = energySavingModeList;
                        string errText = Help.GetMessageString("M_0x00033005_6");
                        string xpath = Help.GetXPath(energySavingModeList);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033005_6");
                    }
                }

                // 7.
                // OPTIONAL ELEMENT
                if (measurementList == null && (entitiyClass == "Class2" || entitiyClass == "Class3"))
                {
                    if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                    {
                        // As in rule 5, matching Class2 or Class3 guarantees attrEntityClass
                        // exists for the report position.
                        IXmlLineInfo info = attrEntityClass;
                        string errText = Help.GetMessageString("M_0x00033005_7");
                        string xpath = Help.GetXPath(attrEntityClass);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033005_7");
                    }
                }

                // 8.
                // OPTIONAL ELEMENT
                if (measurementList != null && entitiyClass == "Class1")
                {
                    if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                    {
                        IXmlLineInfo info = measurementList;
                        string errText = Help.GetMessageString("M_0x00033005_8");
                        string xpath = Help.GetXPath(measurementList);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033005_8");
                    }
                }

                // C

                // 9. 
                //GSD.xsd guarantees that Number primitive type is correct
                List<XElement> measurementItems = r.Descendants(NamespaceGsdDef + GsdConst.Elem_MeasurementItem).ToList();
                foreach (XElement measurementItem in measurementItems)
                {
                    XAttribute attrNumber = measurementItem.Attribute(GsdConst.Attr_Number);
                    if (attrNumber == null && profileVersion >= 1.1)
                    {
                        if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                        {
                            // Rules 9 and 10 run per item but report at ProfileVersion, so several
                            // items give several reports at one position; e.g. version 1.0 with
                            // two items each carrying Number gives two _10 reports plus one _11.
                            XAttribute profileVersionAttribute = r.Attribute(GsdConst.Attr_ProfileVersion);
                            IXmlLineInfo info = profileVersionAttribute;
                            string errText = Help.GetMessageString("M_0x00033005_9");
                            string xpath = Help.GetXPath(profileVersionAttribute);
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033005_9");
                        }
                    }

                    // 10.
                    // Number isn't allowed for PROFIenergy version < 1.1
                    if (attrNumber != null && profileVersion < 1.1)
                    {
                        if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                        {
                            XAttribute profileVersionAttribute = r.Attribute(GsdConst.Attr_ProfileVersion);
                            IXmlLineInfo info = profileVersionAttribute;
                            string errText = Help.GetMessageString("M_0x00033005_10");
                            string xpath = Help.GetXPath(profileVersionAttribute);
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033005_10");
                        }
                    }
                }

                // 11.
                // Only one MeasurementItem per Profienergy is allowed for PROFIenergy version < 1.1
                if (profileVersion < 1.1)
                {
                    // Example: version 1.0 with two MeasurementItems gives _11 on MeasurementList;
                    // from 1.1 on, any count passes this rule.
                    if (measurementItems.Count() > 1)
                    {
                        if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                        {
                            IXmlLineInfo info = measurementList;
                            string errText = Help.GetMessageString("M_0x00033005_11");
                            string xpath = Help.GetXPath(measurementList);
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033005_11");
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Check Cn_0X00033006
        /// </summary>
        /// <reference>PNIO-DeviceProfile-Spec-AppClass_PE-1_23_20201006.pdf / PNIO-DeviceProfile-Spec-AppClass_PE-Changelog-Matrix_07_03_2021.pdf</reference>
        protected virtual bool CheckCn_0X00033006()
        {
            // Warns on reserved values under each Profienergy element: EnergySavingModeItem IDs,
            // MeasurementValue IDs, and AccuracyDomain together with its AccuracyClass.
            bool retVal = true;
            IEnumerable<XElement> profienergyList = Gsd.Descendants(NamespaceGsdDef + GsdConst.Elem_Profienergy);
            Help.RemoveXElementsUnderEmbedded(ref profienergyList, Nsmgr, Gsd);
            foreach (XElement r in profienergyList)
            {
                IEnumerable<XAttribute> energySavingModeItemIdsList =
                    from x in r.Descendants(NamespaceGsdDef + GsdConst.Elem_EnergySavingModeItem).Attributes(GsdConst.Attr_ID)
                    select x;
                foreach (XAttribute id in energySavingModeItemIdsList)
                {
                    // XmlConvert.ToByte throws OverflowException above 255 and FormatException on
                    // non-numeric text.
                    byte bValue = XmlConvert.ToByte(id.Value);

                    // Reserved ranges 0x20 - 0xEF and 0xF1 - 0xFD
                    // GSDML-B-1455-xxx / GSDML-B-1454-xxx
                    if ((bValue > 0x1F && bValue < 0xF0) || (bValue > 0xF0 && bValue <= 0xFD))
                    {
                        // GSD-MDP-v2.23-PofE-Specification_10_02_2017.pdf - Page 101
                        if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                        {
                            // IDs 0x00 to 0x1F, 0xF0, 0xFE and 0xFF are allowed; e.g. 48 (0x30)
                            // warns, 240 (0xF0) passes, 253 (0xFD) warns.
                            IXmlLineInfo info = id;
                            string errText = Help.GetMessageString("M_0x00033006_1");
                            string xpath = Help.GetXPath(id);
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033006_1");
                        }
                    }
                }
                IEnumerable<XAttribute> measurementValuesIdsList =
                    from x in r.Descendants(NamespaceGsdDef + GsdConst.Elem_MeasurementValue).Attributes(GsdConst.Attr_ID)
                    select x;
                foreach (XAttribute id in measurementValuesIdsList)
                {
                    // Parsed as ushort, so IDs up to 65535 are accepted by the parse, and every
                    // value above 0xF4 warns.
                    ushort usValue = XmlConvert.ToUInt16(id.Value);

                    // MeasurementValue ID "Reserved" (0x15 - 0x1E && 0x25 - 0x28 ...
                    // GSDML-B-1455-xxx / GSDML-B-1456-xxx
                    if ((usValue > 0x15 && usValue < 0x1E) || (usValue > 0x25 && usValue < 0x28) || usValue == 0x45 ||
                        (usValue > 0x62 && usValue < 0x96) || usValue == 0x9F || (usValue > 0xA6 && usValue < 0xAA) ||
                         usValue == 0xB3 || usValue == 0xBD || usValue == 0xC7 || (usValue > 0xCE && usValue < 0xD2) ||
                         (usValue > 0xD8 && usValue < 0xDC) || (usValue > 0xE2 && usValue < 0xE6) || usValue == 0xEF ||
                         usValue > 0xF4)
                    {
                        // GSD-MDP-v2.23-PofE-Specification_10_02_2017.pdf - Page 101
                        if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                        {
                            // The range bounds are exclusive: 0x16 through 0x1D warn while 0x15
                            // and 0x1E pass, and 0x26 and 0x27 warn while 0x25 and 0x28 pass;
                            // single values such as 0x45 and 0x9F warn on their own.
                            IXmlLineInfo info = id;
                            string errText = Help.GetMessageString("M_0x00033006_2");
                            string xpath = Help.GetXPath(id);
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033006_2");
                        }
                    }
                }
                IEnumerable<XAttribute> measurmentValueAccuracyDomainAttrList =
                    from x in r.Descendants(NamespaceGsdDef + GsdConst.Elem_MeasurementValue).Attributes("AccuracyDomain")
                    select x;
                foreach (XAttribute accuracyDomainAttr in measurmentValueAccuracyDomainAttrList)
                {
                    // An AccuracyDomain without a sibling AccuracyClass skips the class range test.
                    byte accuracyDomainValue = XmlConvert.ToByte(accuracyDomainAttr.Value);
                    // Parent is the MeasurementValue holding the AccuracyDomain, so the class is
                    // read from the same element.
                    XAttribute accuracyClassAttr = accuracyDomainAttr.Parent.Attribute("AccuracyClass");
                    byte accuracyClassValue = accuracyClassAttr != null ? XmlConvert.ToByte(accuracyClassAttr.Value) : (byte)0;
                    // GSDML-B-0710-xxx / GSDML-B-0712-xxx / GSDML-B-0711-xxx
                    if (accuracyDomainValue > 4)
                    {
                        // GSD-MDP-v2.23-PofE-Specification_10_02_2017.pdf - Page 101
                        if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                        {
                            // A domain above 4 warns on AccuracyDomain and skips the class test
                            // for that value.
                            IXmlLineInfo info = accuracyDomainAttr;
                            string errText = Help.GetMessageString("M_0x00033006_3");
                            string xpath = Help.GetXPath(accuracyDomainAttr);
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033006_3");
                        }
                    }
                    else
                    {
                        // GSDML-B-0713-xxx / GSDML-B-0714-xxx / GSDML-B-0715-xxx / GSDML-B-0716-xxx

                        if ((accuracyDomainValue == 1 && accuracyClassValue > 0xF) ||
                             (accuracyDomainValue == 2 && accuracyClassValue > 0xF) ||
                             (accuracyDomainValue == 3 && accuracyClassValue > 0xD) ||
                             (accuracyDomainValue == 4 && accuracyClassValue > 0x7))
                        {
                            // GSD-MDP-v2.23-PofE-Specification_10_02_2017.pdf - Page 101
                            if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                            {
                                // Limits: domains 1 and 2 allow classes up to 0xF, domain 3 up to
                                // 0xD, domain 4 up to 0x7, and domain 0 has no limit; e.g. domain
                                // 4 with class 8 warns, domain 3 with class 13 passes.
                                // accuracyClassAttr is non-null here because a missing class reads
                                // as 0, which no limit flags.
                                IXmlLineInfo info = accuracyClassAttr;
                                string errText = Help.GetMessageString("M_0x00033006_4");
                                string xpath = Help.GetXPath(accuracyClassAttr);
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033006_4");
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Check Cn_0X00033007
        /// </summary>
        /// <reference>PNIO-DeviceProfile-Spec-AppClass_PE-1_23_20201006.pdf / PNIO-DeviceProfile-Spec-AppClass_PE-Changelog-Matrix_07_03_2021.pdf</reference>
        protected virtual bool CheckCn_0X00033007()
        {
            // For every VirtualSubmoduleItem or SubmoduleItem with a ReportingSystemEvents
            // Observer of Type DigitalInput, requires input channels, at least one of them with a
            // Data BitLength of 1.
            bool retVal = true;
            // Matching on LocalName takes these elements from any namespace, while the child
            // lookups below still require the gsddef namespace.
            IEnumerable<XElement> virtSubmoduleItemOrSubmoduleItemList = Gsd.Descendants().Where(x => x.Name.LocalName == GsdConst.Elem_VirtualSubmoduleItem || x.Name.LocalName == GsdConst.Elem_SubmoduleItem);
            Help.RemoveXElementsUnderEmbedded(ref virtSubmoduleItemOrSubmoduleItemList, Nsmgr, Gsd);
            foreach (XElement r in virtSubmoduleItemOrSubmoduleItemList)
            {
                // Only direct ReportingSystemEvents children of the submodule are read, and each
                // DigitalInput observer is checked separately, so two such observers on one
                // submodule give two reports.
                IEnumerable<XAttribute> reportingObserverTypes = r.Elements(NamespaceGsdDef + GsdConst.Elem_ReportingSystemEvents).Elements(NamespaceGsdDef + GsdConst.Elem_Observer).Attributes(GsdConst.Attr_Type);
                foreach (XAttribute type in reportingObserverTypes)
                {
                    if (type.Value == GsdConst.Value_DigitalInput)
                    {
                        IEnumerable<XElement> channelList = r.Elements(NamespaceGsdDef + GsdConst.Elem_IOData).Elements(NamespaceGsdDef + GsdConst.Elem_Input).Elements(NamespaceGsdDef + GsdConst.Elem_Channel);
                        // When the IOData/Input/Channel path yields nothing, _1 is reported on the
                        // Type attribute.
                        if (channelList.Count() == 0)
                        {
                            if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                            {
                                IXmlLineInfo info = type;
                                string errText = Help.GetMessageString("M_0x00033007_1");
                                string xpath = Help.GetXPath(type);
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033007_1");
                            }
                        }
                        else
                        {
                            bool foundBitInput = false;
                            foreach (XElement channel in channelList)
                            {
                                // The first channel with a BitLength of 1 ends the search; e.g.
                                // channels of 8 and 16 bits give _2, while adding a 1-bit channel
                                // passes.
                                if (XmlConvert.ToUInt16(channel.Element(NamespaceGsdDef + GsdConst.Elem_Data).Attribute(GsdConst.Attr_BitLength).Value) == 1)
                                {
                                    foundBitInput = true;
                                    break;
                                }
                            }

                            if (!foundBitInput)
                            {
                                if (Help.CheckSchemaVersion(r, SupportedGsdmlVersion))
                                {
                                    IXmlLineInfo info = type;
                                    string errText = Help.GetMessageString("M_0x00033007_2");
                                    string xpath = Help.GetXPath(type);
                                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, info.LineNumber, info.LinePosition, errText, xpath, ReportCategories.TypeSpecific, "0x00033007_2");
                                }
                            }
                        }
                    }
                }
            }
            bool retValTmp = retVal;
            return retValTmp;
        }

        /// <summary>
        /// Check Cn_0X00033009
        /// </summary>
        /// <reference>GSD-EN61131-V32706-PNCORE-v2.36-PROFINET-Device-Profile-Common-Application-Profile-2021-09-20</reference>
        protected virtual bool CheckCN_0x00033009()
        {
            // Warns about submodules with SubmoduleIdentNumber 0 that are usable with an access
            // point whose PNIO_Version is 2.33 or later, once per submodule however many access
            // points reach it.
            bool retVal = true;
            IEnumerable<XElement> deviceAccessPointItems = (Gsd.Descendants(NamespaceGsdDef + GsdConst.Elem_DeviceAccessPointItem));
            Help.RemoveXElementsUnderEmbedded(ref deviceAccessPointItems, Nsmgr, Gsd);

            IList<XElement> logSubWarningCollection = new List<XElement>();

            foreach (XElement dap in deviceAccessPointItems)
            {
                double dapVersion = GetPnioVersion(Help.GetAttributeValueFromXElement(dap, GsdConst.Attr_PNIO_Version));
                // Access points below 2.33 are skipped, so their submodules are flagged only if a
                // qualifying access point also reaches them.
                if (dapVersion < 2.33)
                    continue;

                IList<XElement> allPluggableSubModuleItems = FindAllUseableSubmodulesOfDap(dap);
                foreach (XElement subModuleItem in allPluggableSubModuleItems)
                {
                    string val = Help.GetAttributeValueFromXElement(subModuleItem, GsdConst.Attr_SubmoduleIdentNumber);

                    // Everything up to and including the first 'x' is dropped before hex parsing;
                    // e.g. "0x00000000" becomes "00000000" and gives 0, and "0x0000001A" gives 26.
                    // With no 'x', IndexOf returns -1, Remove(0, 0) keeps the text, and "10" is
                    // read as 16.
                    int startIdx = val.IndexOf("x", StringComparison.Ordinal);
                    val = val.Remove(0, startIdx + 1);
                    // UInt32.Parse throws FormatException on non-hex text and OverflowException
                    // above 0xFFFFFFFF.
                    uint subModuleId = UInt32.Parse(val, NumberStyles.HexNumber, CultureInfo.InvariantCulture);

                    if (subModuleId == 0)
                    {
                        // provide only warning per distinct submodule (regardless which dap(s) it is plugged)
                        if (logSubWarningCollection.Contains(subModuleItem))
                            continue;

                        // The collection is shared by all access points in this call and compares
                        // XElement references, so a submodule reached several times, including
                        // through duplicates from FindAllUseableSubmodulesOfDap, is warned once.
                        logSubWarningCollection.Add(subModuleItem);
                        if (Help.CheckSchemaVersion(dap, SupportedGsdmlVersion))
                        {
                            string errText = Help.GetMessageString("M_0x00033009_1");
                            string xpath = Help.GetXPath(subModuleItem);
                            IXmlLineInfo info = subModuleItem;
                            // Reported as a warning in the PlugRules category, positioned on the
                            // submodule rather than the access point.
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, info.LineNumber, info.LinePosition, 
                                errText, xpath, ReportCategories.PlugRules, "0x00033009_1");
                        }
                    }
                }
            }

            return retVal;
        }
        #endregion
    }
}
