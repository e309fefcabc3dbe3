/*
 * Validates GSDML V2.32 device descriptions by extending the V2.31 checker. It sets several
 * inherited report severities to errors, swaps some message keys, widens the set of string data
 * types that need a Length, and registers twelve new checks, 0x00032000 to 0x0003200B. Most check
 * methods walk this.Gsd with LINQ or XPath, drop elements under embedded content with
 * Help.RemoveXElementsUnderEmbedded, and announce findings through Store.CreateAndAnnounceReport,
 * usually only when Help.CheckSchemaVersion accepts the element. The channel check chains three
 * steps: FindDataItemBits builds a one-entry-per-bit map of each Input or Output, FindChannels
 * collects channel and quality bit ranges into sorted lists, and CheckCn_0X000320011 compares the
 * two.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using PnConfigLib.Gsd.Interpreter.Checker.StandardChecks;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    internal class CheckerV02032 : CheckerV02031
    {
        /// <summary>
        /// Overrides of severities declared in a base checker; in this version each of them returns
        /// GsdrtError, so any code reading one of these properties reports that finding as an
        /// error.
        /// </summary>
        protected override Gsdml.GSDI.ReportTypes ReportType_0X000100132 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X000100161 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X00010022 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X00010034 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X00010117 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X000101192 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X000101221 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X000101318 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X000101319 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X00011109 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X000111A5 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X00012205 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X000122062 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X00020008 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X0002002E { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X0003002C { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }
        /// <summary>
        /// Declared here as virtual rather than override, so a derived checker can change it;
        /// CheckCn_0X0003200A passes it as the severity of 0x0003200A_1, which is a warning at this
        /// level.
        /// </summary>
        protected virtual Gsdml.GSDI.ReportTypes ReportType_0X0003200A { get { return Gsdml.GSDI.ReportTypes.GsdrtWarning; } }
        protected override Gsdml.GSDI.ReportTypes ReportType_0X00010123 { get { return Gsdml.GSDI.ReportTypes.GsdrtError; } }

        /// <summary>
        /// The message-key overrides hand back a different key string than the base property, so
        /// code that reads the property picks up the key given here instead.
        /// </summary>
        protected override string Msg_0X000121132 { get { return "0x00012113_3"; } }

        protected override string Msg_0X000200252 { get { return "0x00020025_3"; } }
        protected override string Msg_0X000200261 { get { return "0x00020026_8"; } }
        protected override string Msg_0X000200262 { get { return "0x00020026_9"; } }

        /// <summary>
        /// XPath predicate fragment listing the six data types that need a Length attribute;
        /// DoesDataTypeRequiresLength names the same six types in code, so the two lists must be
        /// changed together.
        /// </summary>
        protected override string DataTypesRequiresLength { get { return "(@DataType='VisibleString' or @DataType='OctetString' " + "or @DataType='UnicodeString8' or @DataType='61131_STRING' " + "or @DataType='61131_WSTRING' or @DataType='OctetString_S')"; } }

        /// <summary>
        /// Name of the XSD file matching the GSDML version this checker handles.
        /// </summary>
        public override string GetSchemaFileName()
        {
            return "gsdml-deviceprofile-v2.32.xsd";
        }

        /// <summary>
        /// The twelve identifiers of this version are appended after the base list is built, so
        /// inherited identifiers come first. The null guard covers a base that leaves Checks unset,
        /// and the base result is passed through unchanged.
        /// </summary>
        protected override Boolean RegisterChecks()
        {
            Boolean result = base.RegisterChecks();
            if (Checks == null)
                Checks = new List<string>();

            Checks.Add("0x00032000");
            Checks.Add("0x00032001");
            Checks.Add("0x00032002");
            Checks.Add("0x00032003");
            Checks.Add("0x00032004");
            Checks.Add("0x00032005");
            Checks.Add("0x00032006");
            Checks.Add("0x00032007");
            Checks.Add("0x00032008");
            Checks.Add("0x00032009");
            Checks.Add("0x0003200A");
            Checks.Add("0x0003200B");

            return result;
        }

        /// <summary>
        /// Removes check 0x00010025 from the list built during registration. Removing an identifier
        /// that is not present leaves the list as it is; only a NotSupportedException, as a
        /// read-only collection raises, turns the result to false, otherwise the base result is
        /// kept.
        /// </summary>
        protected override Boolean DeregisterObsoleteChecks()
        {
            Boolean result = base.DeregisterObsoleteChecks();

            try
            {
                Checks.Remove("0x00010025");
            }
            catch (NotSupportedException)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Creates a new instance and sets supported GSDML version
        /// </summary>
        /// 
        public CheckerV02032()
        {
            SetSupportedGsdmlVersion("V2.32");
        }

        /// <summary>
        /// The base call runs first so the earlier versions' entries are already in the shared
        /// CheckerV0100.ElementDescriptions before Channel and MAUTypeItem are added with their
        /// describing attribute lists.
        /// </summary>
        protected override void DefineElementDescriptions()
        {
            base.DefineElementDescriptions();
            CheckerV0100.ElementDescriptions.Add("Channel", "Number");
            CheckerV0100.ElementDescriptions.Add("MAUTypeItem", "Value,+Extension");
        }

        /// <summary>
        /// The ApplicationClass entry must already exist from the base call, because the dictionary
        /// indexer is used for the lookup; the token list is then extended in place, so the new
        /// token joins the inherited ones.
        /// </summary>
        protected override void DefineAttributeTokenDescriptions()
        {
            base.DefineAttributeTokenDescriptions();
            IList<String> tokens = AttributeTokenDictionary["ApplicationClass"];
            tokens.Add("EnergySaving");
        }

        /// <summary>
        /// True only for the six string-like types also listed in DataTypesRequiresLength. For
        /// example, Unsigned8 gives false, while 61131_WSTRING gives true and so is routed to the
        /// length checks.
        /// </summary>
        protected override Boolean DoesDataTypeRequiresLength(String dataType)
        {
            if ((dataType != "OctetString" && dataType != "VisibleString") && (dataType != "UnicodeString8" && dataType != "61131_STRING" && dataType != "61131_WSTRING" && dataType != "OctetString_S"))
                return false;
            return true;
        }

        /// <summary>
        /// A DAP counts as redundancy-capable when the device types GetDeviceTypes returns for it
        /// include R1 or R2; any list without either gives false.
        /// </summary>
        protected override Boolean DapRedundancySupported(XElement dap)
        {
            IList<String> deviceTypes = GetDeviceTypes(dap);

            if (deviceTypes.Contains("R1") || deviceTypes.Contains("R2"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A port is wireless only when exactly one Value attribute on MAUTypeItems exists below it
        /// and that value parses to 0. Zero items, several items, or a single nonzero value give
        /// false. Example: a lone Value="0" gives true, while items with Values 0 and 16 give false
        /// because the count is two.
        /// </summary>
        protected override Boolean IsPortWireless(XElement portSubmoduleItem)
        {
            var mauTypeAttributes = portSubmoduleItem.Descendants(NamespaceGsdDef + "MAUTypeItem").Attributes("Value").ToList();

            if (mauTypeAttributes.Count != 1)
            {
                return false;
            }
            else
            {
                XAttribute mauTypeAtt = mauTypeAttributes[0];

                UInt16 value = XmlConvert.ToUInt16(mauTypeAtt.Value);

                if (value != 0)
                {
                    return false;
                }
                else
                {
                    // Is single item with value 0, i.e. it is a wireless port
                    return true;
                }
            }
        }

        /// <summary>
        /// Items without AdjustSupported are filtered out first; the first remaining item whose
        /// attribute parses to true ends the search with true, and a port where every present
        /// AdjustSupported is false returns false.
        /// </summary>
        protected override Boolean IsAdjustMauTypeSupported(XElement portSubmoduleItem)
        {
            var mauTypeItems = from x in portSubmoduleItem.Descendants(NamespaceGsdDef + "MAUTypeItem")
                               where x.Attribute("AdjustSupported") != null
                               select x;

            foreach (XElement mauTypeItem in mauTypeItems)
            {
                string adjustSupportedStr = Help.GetAttributeValueFromXElement(mauTypeItem, "AdjustSupported");

                Boolean adjustSupported = XmlConvert.ToBoolean(adjustSupportedStr);
                if (adjustSupported == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports on an element whose DataType needs a length. A missing or empty Length gives
        /// 0x0001000C_1 with the data type in the message; otherwise Length is parsed as an
        /// unsigned 16-bit value and bounded per type. VisibleString, OctetString and
        /// UnicodeString8 get no further bound here.
        /// </summary>
        protected override void FindMsgForDataTypesRequiresLength(XElement en)
        {
            String datatype = String.Empty;
            String length = String.Empty;

            // Line info is taken from the element, so every report of this method points at the
            // element rather than at its Length attribute.
            IXmlLineInfo lineInfoEn = en;

            XAttribute dataTypeAtt = en.Attribute("DataType");
            if (dataTypeAtt != null)
            {
                datatype = dataTypeAtt.Value;
            }
            XAttribute lengthAtt = en.Attribute("Length");
            if (lengthAtt != null)
            {
                length = lengthAtt.Value;
            }

            if (String.IsNullOrEmpty(length))
            {
                String message = String.Format(CultureInfo.InvariantCulture
                                              , Help.GetMessageString("M_0x0001000C_1")
                                              , datatype);
                String xpath = Help.GetXPath(en);
                Store.CreateAndAnnounceReport(
                      Gsdml.GSDI.ReportTypes.GsdrtError
                    , lineInfoEn.LineNumber
                    , lineInfoEn.LinePosition
                    , message
                    , xpath
                    , ReportCategories.TypeSpecific
                    , "0x0001000C_1");
            }
            else
            {
                // Per-type bounds: 61131_STRING needs at least 3, 61131_WSTRING at least 6 and an
                // even count, OctetString_S at least 3 and a multiple of 3.
                UInt16 l = XmlConvert.ToUInt16(length);
                switch (datatype)
                {
                    case "61131_STRING":
                        if (l < 3)
                        {
                            String messageForString = Help.GetMessageString("M_0x0001000C_4");
                            String xpathForString = Help.GetXPath(en);
                            Store.CreateAndAnnounceReport(
                                  Gsdml.GSDI.ReportTypes.GsdrtError
                                , lineInfoEn.LineNumber
                                , lineInfoEn.LinePosition
                                , messageForString
                                , xpathForString
                                , ReportCategories.TypeSpecific
                                , "0x0001000C_4");
                        }
                        break;

                    case "61131_WSTRING":
                        // Example: Length 7 fails because 7 % 2 is 1, Length 4 fails the minimum
                        // of 6, and Length 8 passes.
                        if (l < 6 || ((l % 2) == 1))
                        {
                            String messageForWString = Help.GetMessageString("M_0x0001000C_5");
                            String xpathForWString = Help.GetXPath(en);
                            Store.CreateAndAnnounceReport(
                                  Gsdml.GSDI.ReportTypes.GsdrtError
                                , lineInfoEn.LineNumber
                                , lineInfoEn.LinePosition
                                , messageForWString
                                , xpathForWString
                                , ReportCategories.TypeSpecific
                                , "0x0001000C_5");
                        }
                        break;

                    case "OctetString_S":
                        // Example: Length 4 fails because 4 % 3 is 1, while Length 6 passes since
                        // it is at least 3 and divisible by 3.
                        if (l < 3 || ((l % 3) != 0))
                        {
                            String messageForOctetStringS = Help.GetMessageString("M_0x0001000C_6");
                            String xpathForOctetStringS = Help.GetXPath(en);

                            Store.CreateAndAnnounceReport(
                                  Gsdml.GSDI.ReportTypes.GsdrtError
                                , lineInfoEn.LineNumber
                                , lineInfoEn.LinePosition
                                , messageForOctetStringS
                                , xpathForOctetStringS
                                , ReportCategories.TypeSpecific
                                , "0x0001000C_6");
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// For types that take no length, any non-empty Length attribute is error 0x0001000C_7; an
        /// absent or empty attribute is accepted silently.
        /// </summary>
        protected override void FindMsgForDataTypesNotRequiresLength(XElement en)
        {
            XAttribute lengthAtt = en.Attribute("Length");
            if (lengthAtt != null)
            {
                String length = lengthAtt.Value;
                if (String.IsNullOrEmpty(length))
                    return;

                String message = Help.GetMessageString("M_0x0001000C_7");
                String xpath = Help.GetXPath(en);

                IXmlLineInfo lineInfoEn = en;

                Store.CreateAndAnnounceReport(
                      Gsdml.GSDI.ReportTypes.GsdrtError
                    , lineInfoEn.LineNumber
                    , lineInfoEn.LinePosition
                    , message
                    , xpath
                    , ReportCategories.TypeSpecific
                    , "0x0001000C_7");
            }

        }

        /// <summary>
        /// For DAPs whose PROFIenergyASE_Supported is true, requires a submodule reachable from the
        /// DAP with a PROFIenergy child whose PESAP_uses_PROFIenergyASE is true. Stages run only
        /// while nothing is found: virtual submodules in the DAP, pluggable submodules via
        /// SubmoduleItemRef, then modules via ModuleItemRef with their virtual and referenced
        /// submodules. If no stage succeeds, 0x00032000_2 is reported on the DAP. Returns true in
        /// every case.
        /// </summary>
        protected virtual bool CheckCn_0X00032000()
        {
            // Only DAPs that carry the attribute at all are selected; one whose attribute is false
            // is passed over by the continue below.
            IEnumerable<XElement> dapsToCheck = from x in this.Gsd.Descendants(NamespaceGsdDef + "DeviceAccessPointItem") where x.Attribute("PROFIenergyASE_Supported") != null select x;
            Help.RemoveXElementsUnderEmbedded(ref dapsToCheck, Nsmgr, this.Gsd);

            foreach (XElement dap in dapsToCheck)
            {
                IXmlLineInfo dapLinInfo = dap;
                XAttribute peApSuppAttribute = dap.Attribute("PROFIenergyASE_Supported");
                Boolean peApSupported = XmlConvert.ToBoolean(peApSuppAttribute.Value);
                if (!peApSupported)
                    continue;

                Boolean peSapFound = false;

                IEnumerable<XElement> vsiDescendants = dap.Descendants(NamespaceGsdDef + "VirtualSubmoduleItem");
                foreach (XElement vsi in vsiDescendants)
                {
                    // Within each list the first PROFIenergy element carrying the attribute ends
                    // the scan: a true value marks success, a false value stops that list without
                    // success, and the next stage still runs.
                    XAttribute relativeModulNumberForPEApAttribute = vsi.Elements(NamespaceGsdDef + "PROFIenergy").Attributes("PESAP_uses_PROFIenergyASE").FirstOrDefault();
                    if (relativeModulNumberForPEApAttribute != null)
                    {
                        if (XmlConvert.ToBoolean(relativeModulNumberForPEApAttribute.Value)) peSapFound = true;
                        break;
                    }

                }

                if (!peSapFound)
                {
                    IEnumerable<XElement> subModuleItemRefElements = dap.Descendants(NamespaceGsdDef + "SubmoduleItemRef");
                    foreach (XElement subModuleItemRef in subModuleItemRefElements)
                    {
                        // The target is whitespace-collapsed and looked up in
                        // PluggableSubmoduleItems; a target missing from that dictionary leaves
                        // subModuleItem null and the reference is skipped.
                        String submoduleItemTarget = Help.CollapseWhitespace(Help.GetAttributeValueFromXElement(subModuleItemRef, "SubmoduleItemTarget"));
                        
                        XElement subModuleItem = null;

                        PluggableSubmoduleItems.TryGetValue(submoduleItemTarget, out subModuleItem);
                        if (subModuleItem == null) continue;

                        XAttribute relativeModulNumberForPEApAttribute = subModuleItem.Elements(NamespaceGsdDef + "PROFIenergy").Attributes("PESAP_uses_PROFIenergyASE").FirstOrDefault();
                        if (relativeModulNumberForPEApAttribute != null)
                        {
                            if (XmlConvert.ToBoolean(relativeModulNumberForPEApAttribute.Value)) peSapFound = true;
                            break;
                        }                        
                    }
                }
                
                if (!peSapFound)
                {
                    // Modules are resolved through PluggableModuleItems the same way. For each
                    // module its own virtual submodules are searched first, and only if none
                    // qualifies are the submodules listed for this ModuleItemRef examined. The
                    // module loop does not stop on success, but later passes skip their submodule
                    // scan once peSapFound is set.
                    IEnumerable<XElement> moduleItemRefElements = dap.Descendants(NamespaceGsdDef + "ModuleItemRef");
                    foreach (XElement moduleItemRef in moduleItemRefElements)
                    {
                        XElement moduleItem=null;

                        String moduleItemTarget = Help.CollapseWhitespace(Help.GetAttributeValueFromXElement(moduleItemRef, "ModuleItemTarget"));
                        PluggableModuleItems.TryGetValue(moduleItemTarget, out moduleItem);
                        if (moduleItem == null) continue;

                        IEnumerable<XElement> vsiDescendantList = moduleItem.Descendants(NamespaceGsdDef + "VirtualSubmoduleItem");
                        foreach (XElement vsi in vsiDescendantList)
                        {
                            XAttribute relativeModulNumberForPEApAttribute = vsi.Elements(NamespaceGsdDef + "PROFIenergy").Attributes("PESAP_uses_PROFIenergyASE").FirstOrDefault();
                            if (relativeModulNumberForPEApAttribute != null)
                            {
                                if (XmlConvert.ToBoolean(relativeModulNumberForPEApAttribute.Value)) peSapFound = true;
                                break;
                            }
                        }

                        //\\ the module has no VSI with PROFIenergy: look at the submodules
                        if (!peSapFound)
                        {

                            IList<XElement> subModuleRefedByModuleRef;
                            // The dictionary is keyed by the ModuleItemRef element, not by the
                            // resolved module; a reference without an entry adds nothing to the
                            // search.
                            if (ModuleRefToSubmoduleDictionary.TryGetValue(moduleItemRef, out subModuleRefedByModuleRef))
                            {
                                foreach (XElement submoduleRef in subModuleRefedByModuleRef)
                                {
                                    XAttribute relativeModulNumberForPEApAttribute = submoduleRef.Elements(NamespaceGsdDef + "PROFIenergy").Attributes("PESAP_uses_PROFIenergyASE").FirstOrDefault();
                                    if (relativeModulNumberForPEApAttribute != null)
                                    {
                                        if (XmlConvert.ToBoolean(relativeModulNumberForPEApAttribute.Value)) peSapFound = true;
                                        break;
                                    }
                                }                               
                            }
                        }

                    }
                }

                if (!peSapFound)
                { //\\ DAP supports PROFIenergy, but no submodule with PROFIenergy (@PESAP_uses_PROFIenergyASE) was found anywhere
                    // The report is gated on Help.CheckSchemaVersion for the DAP, so a DAP it
                    // rejects gives no message even when no PESAP was found.
                    if (Help.CheckSchemaVersion(dap, this.SupportedGsdmlVersion))
                    {
                        String message = Help.GetMessageString("M_0x00032000_2");
                        String xpath = Help.GetXPath(dap);

                        Store.CreateAndAnnounceReport(
                              Gsdml.GSDI.ReportTypes.GsdrtError
                            , dapLinInfo.LineNumber
                            , dapLinInfo.LinePosition
                            , message
                            , xpath
                            , ReportCategories.TypeSpecific
                            , "0x00032000_2");
                    }
                }
            }

            bool result = true;
            return result;
        }

        /// <summary>
        /// Builds a per-bit view of an Input or Output element. The returned list has one entry per
        /// data bit in document order: the BitDataItem at that bit, or else the enclosing DataItem.
        /// availableDataItems receives each DataItem processed, and availableBitDataItems maps each
        /// BitDataItem's absolute bit, its DataItem's start plus BitOffset, to the element. A null
        /// inOrOut gives three empty collections.
        /// </summary>
        protected virtual IList<XElement> FindDataItemBits(XElement inOrOut, out IList<XElement> availableDataItems, out SortedList<UInt16, XElement> availableBitDataItems)
        {
            IList<XElement> dataItemBits = new List<XElement>();
            availableDataItems = new List<XElement>();
            availableBitDataItems = new SortedList<UInt16, XElement>();

            if (inOrOut != null)
            {
                IEnumerable<XElement> dataItems = inOrOut.Elements(NamespaceGsdDef + "DataItem");
                UInt16 offset = 0;
                foreach (XElement dataItem in dataItems)
                {
                    // The bit length comes from the DataType, but a non-empty Length attribute
                    // overrides it as bytes times 8, e.g. Length="4" gives 32 bits.
                    UInt32 length = Help.GetBitLengthFromDataItemType(Help.GetAttributeValueFromXElement(dataItem, "DataType"));
                    XAttribute lengthAtt = dataItem.Attribute("Length");
                    if (lengthAtt != null)
                    {
                        String lengthStr = lengthAtt.Value;
                        if (!String.IsNullOrEmpty(lengthStr))
                        {
                            length = XmlConvert.ToUInt16(lengthStr) * 0x08u;
                        }
                    }

                    // A single DataItem longer than 11520 bits, that is 1440 bytes, ends the scan:
                    // the collections built so far are returned as they stand and later DataItems
                    // are not mapped.
                    if (length > 11520u)
                        return dataItemBits;

                    IEnumerable<XElement> dataBitItems = dataItem.Elements(NamespaceGsdDef + "BitDataItem");

                    // BitDataItems whose BitOffset is not below the DataItem's bit length are
                    // dropped, so they appear neither in the per-bit list nor in
                    // availableBitDataItems.
                    SortedList<UInt32, XElement> bitOffsets = new SortedList<UInt32, XElement>();
                    foreach (XElement dataItemBit in dataBitItems)
                    {
                        UInt16 bitOffset = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(dataItemBit, "BitOffset"));
                        if (bitOffset < length)
                            bitOffsets.Add(bitOffset, dataItemBit);
                    }

                    // Example: a 16-bit DataItem at offset 0 with a BitDataItem at BitOffset 3
                    // adds 16 entries, entry 3 being the BitDataItem, and records key 3; the next
                    // DataItem starts at offset 16, so its BitDataItem at BitOffset 0 gets key 16.
                    for (UInt32 bitNum = 0x00; bitNum < length; bitNum++)
                    {
                        XElement bits;
                        if (bitOffsets.TryGetValue(bitNum, out bits))
                        {
                            dataItemBits.Add(bits);
                            UInt16 bitOffset = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(bits, "BitOffset"));
                            availableBitDataItems.Add((UInt16)(offset + bitOffset), bits);
                        }
                        else
                            dataItemBits.Add(dataItem);

                    }
                    // Each DataItem is kept once, and offset advances by the DataItem's full bit
                    // length so the keys of later BitDataItems are absolute within the Input or
                    // Output.
                    if (!availableDataItems.Contains(dataItem))
                        availableDataItems.Add(dataItem);

                    offset += (UInt16)length;
                }
            }

            return dataItemBits;
        }

        /// <summary>
        /// Collects bit ranges into sorted lists keyed by start bit with the length as value,
        /// reporting conflicts as entries are inserted. channels1 is inOrOut's own direction: every
        /// Channel's Data and each Quality without OppositeDirection go there, while a Quality with
        /// OppositeDirection true goes into channels2. Both lists persist across the two calls, so
        /// entries from the first direction are compared with those added for the second.
        /// </summary>
        protected virtual void FindChannels(XElement inOrOut, ref SortedList<UInt16, UInt16> channels1, ref SortedList<UInt16, UInt16> channels2)
        {
            // Only Data elements whose parent is a Channel count; their BitLength gives the range
            // length.
            var channelData = from x in inOrOut.Descendants(NamespaceGsdDef + "Data") where x.Parent.Name.LocalName == "Channel" select x;
            foreach (XElement data in channelData)
            {
                UInt16 bitOffset1 = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(data, "BitOffset"));
                UInt16 bitLength = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(data, "BitLength"));
                IXmlLineInfo dataLin = data;
                // A repeated start bit is reported as 0x00032001_1 and the element is not
                // inserted, so it takes no part in later overlap tests.
                if (channels1.ContainsKey(bitOffset1))
                {
                    if (Help.CheckSchemaVersion(data, this.SupportedGsdmlVersion))
                    {
                        String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00032001_1"), bitOffset1);
                        String xpath = Help.GetXPath(data);

                        Store.CreateAndAnnounceReport(
                              Gsdml.GSDI.ReportTypes.GsdrtError
                            , dataLin.LineNumber
                            , dataLin.LinePosition
                            , message
                            , xpath
                            , ReportCategories.KeyKeyref
                            , "0x00032001_1");
                    }
                }
                else
                {
                    // After insertion only the two sorted neighbours are compared. Example: with
                    // {0:8} present, adding start 4 length 2 lands at index 1 and 0 + 8 > 4
                    // reports 0x00032001_2; adding start 8 does not, since a range may begin
                    // exactly where the previous one ends.
                    channels1.Add(bitOffset1, bitLength);
                    int index = channels1.IndexOfKey(bitOffset1);
                    if (index > 0)
                    {
                        if ((channels1.Keys[index - 1] + channels1.Values[index - 1]) > bitOffset1)
                        {
                            if (Help.CheckSchemaVersion(data, this.SupportedGsdmlVersion))
                            {
                                String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00032001_2"), bitOffset1);
                                String xpath = Help.GetXPath(data);

                                Store.CreateAndAnnounceReport(
                                      Gsdml.GSDI.ReportTypes.GsdrtError
                                    , dataLin.LineNumber
                                    , dataLin.LinePosition
                                    , message
                                    , xpath
                                    , ReportCategories.KeyKeyref
                                    , "0x00032001_2");
                            }
                        }
                    }
                    // The following neighbour is tested the other way: with only {5:1} present,
                    // adding start 2 length 4 lands at index 0 and 2 + 4 > 5 reports 0x00032001_3.
                    if (index < (channels1.Count - 1))
                    {
                        if ((bitOffset1 + bitLength) > channels1.Keys[index + 1])
                        {
                            if (Help.CheckSchemaVersion(data, this.SupportedGsdmlVersion))
                            {
                                String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00032001_3"), bitOffset1);
                                String xpath = Help.GetXPath(data);

                                Store.CreateAndAnnounceReport(
                                      Gsdml.GSDI.ReportTypes.GsdrtError
                                    , dataLin.LineNumber
                                    , dataLin.LinePosition
                                    , message
                                    , xpath
                                    , ReportCategories.KeyKeyref
                                    , "0x00032001_3");
                            }
                        }
                    }
                }
            }

            // Quality elements are taken from all descendants of inOrOut, not only under Channel,
            // and their bit length comes from Help.GetBitLengthFromQualityFormat on Format. They
            // follow the same duplicate and neighbour rules with messages 4 to 6.
            IEnumerable<XElement> qualityInfo = inOrOut.Descendants(NamespaceGsdDef + "Quality");
            foreach (XElement quality in qualityInfo)
            {
                UInt16 bitOffset = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(quality, "BitOffset"));
                UInt16 bitLength = Help.GetBitLengthFromQualityFormat(Help.GetAttributeValueFromXElement(quality, "Format"));
                IXmlLineInfo infoLin = quality;

                Boolean isOppositeDirection = false;

                // OppositeDirection is optional; absent or empty means the quality bits belong to
                // inOrOut's own direction.
                string oppDir = Help.GetAttributeValueFromXElement(quality, "OppositeDirection");
                if (!String.IsNullOrEmpty(oppDir))
                    isOppositeDirection = XmlConvert.ToBoolean(oppDir);

                if (!isOppositeDirection)
                {
                    if (channels1.ContainsKey(bitOffset))
                    {
                        if (Help.CheckSchemaVersion(quality, this.SupportedGsdmlVersion))
                        {
                            String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00032001_4"), bitOffset);
                            String xpath = Help.GetXPath(quality);

                            Store.CreateAndAnnounceReport(
                                  Gsdml.GSDI.ReportTypes.GsdrtError
                                , infoLin.LineNumber
                                , infoLin.LinePosition
                                , message
                                , xpath
                                , ReportCategories.KeyKeyref
                                , "0x00032001_4");
                        }
                    }
                    else
                    {
                        channels1.Add(bitOffset, bitLength);
                        int index = channels1.IndexOfKey(bitOffset);
                        if (index > 0)
                        {
                            if ((channels1.Keys[index - 1] + channels1.Values[index - 1]) > bitOffset)
                            {
                                if (Help.CheckSchemaVersion(quality, this.SupportedGsdmlVersion))
                                {
                                    String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00032001_5"), bitOffset);
                                    String xpath = Help.GetXPath(quality);

                                    Store.CreateAndAnnounceReport(
                                          Gsdml.GSDI.ReportTypes.GsdrtError
                                        , infoLin.LineNumber
                                        , infoLin.LinePosition
                                        , message
                                        , xpath
                                        , ReportCategories.KeyKeyref
                                        , "0x00032001_5");
                                }
                            }
                        }
                        if (index < (channels1.Count - 1))
                        {
                            if ((bitOffset + bitLength) > channels1.Keys[index + 1])
                            {
                                if (Help.CheckSchemaVersion(quality, this.SupportedGsdmlVersion))
                                {
                                    String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00032001_6"), bitOffset);
                                    String xpath = Help.GetXPath(quality);

                                    Store.CreateAndAnnounceReport(
                                          Gsdml.GSDI.ReportTypes.GsdrtError
                                        , infoLin.LineNumber
                                        , infoLin.LinePosition
                                        , message
                                        , xpath
                                        , ReportCategories.KeyKeyref
                                        , "0x00032001_6");
                                }                      
                            }
                        }
                    }
                }
                else
                {
                    // Opposite-direction qualities are tested against channels2 with the same
                    // messages, so a conflict with the other direction's ranges is reported on the
                    // Quality element.
                    if (channels2.ContainsKey(bitOffset))
                    {
                        if (Help.CheckSchemaVersion(quality, this.SupportedGsdmlVersion))
                        {
                            String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00032001_4"), bitOffset);
                            String xpath = Help.GetXPath(quality);

                            Store.CreateAndAnnounceReport(
                                  Gsdml.GSDI.ReportTypes.GsdrtError
                                , infoLin.LineNumber
                                , infoLin.LinePosition
                                , message
                                , xpath
                                , ReportCategories.KeyKeyref
                                , "0x00032001_4");
                        }
                    }
                    else
                    {
                        channels2.Add(bitOffset, bitLength);
                        int index = channels2.IndexOfKey(bitOffset);
                        if (index > 0)
                        {
                            if ((channels2.Keys[index - 1] + channels2.Values[index - 1]) > bitOffset)
                            {
                                if (Help.CheckSchemaVersion(quality, this.SupportedGsdmlVersion))
                                {
                                    String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00032001_5"), bitOffset);
                                    String xpath = Help.GetXPath(quality);

                                    Store.CreateAndAnnounceReport(
                                          Gsdml.GSDI.ReportTypes.GsdrtError
                                        , infoLin.LineNumber
                                        , infoLin.LinePosition
                                        , message
                                        , xpath
                                        , ReportCategories.KeyKeyref
                                        , "0x00032001_5");
                                }
                            }
                        }
                        if (index < (channels2.Count - 1))
                        {
                            if ((bitOffset + bitLength) > channels2.Keys[index + 1])
                            {
                                if (Help.CheckSchemaVersion(quality, this.SupportedGsdmlVersion))
                                {
                                    String message = String.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00032001_6"), bitOffset);
                                    String xpath = Help.GetXPath(quality);

                                    Store.CreateAndAnnounceReport(
                                          Gsdml.GSDI.ReportTypes.GsdrtError
                                        , infoLin.LineNumber
                                        , infoLin.LinePosition
                                        , message
                                        , xpath
                                        , ReportCategories.KeyKeyref
                                        , "0x00032001_6");
                                }                      
                            }
                        }
                    }
                }
            }
        }
 
        /// <summary>
        /// Compares one direction's channel ranges with its per-bit map. Each channel must lie
        /// inside the mapped bits (0x00032001_7) and, when spanning DataItems, begin and end on
        /// their boundaries (_8). A single-bit channel on a plain DataItem whose type can host a
        /// BitDataItem gives warning _9. Then each uncovered DataItem other than the
        /// F_MessageTrailer types gives _a, a covered trailer gives _b, and a BitDataItem with no
        /// range starting at its bit gives _c. Returns true.
        /// </summary>
        protected virtual bool CheckCn_0X000320011(XElement inOrOut, SortedList<UInt16, UInt16> channels,
                                                   IList<XElement> refToDataItems, 
                                                   IList<XElement> availableDataItems, 
                                                   SortedList<UInt16, XElement> availableBitDataItems
                                                  )
        {
            IList<XElement> checkedItem = new List<XElement>();
            // The map has one entry per bit, so its count is the total bit length of this Input or
            // Output and serves as the exclusive upper bound for channel ranges.
            UInt16 maxBitCount = (UInt16)refToDataItems.Count;

            foreach (UInt16 channelOffset in channels.Keys)
            {
                // Any descendant with a BitOffset attribute can become the element a report points
                // at; the loops below take the last one whose BitOffset equals the channel start
                // and fall back to inOrOut when none matches.
                var dataitems = from x in inOrOut.Descendants() where x.Attribute("BitOffset") != null select x;

                // Example: with 16 mapped bits, a channel at 16 fails here, and one at 12 with
                // length 8 fails the next test because 12 + 8 > 16; both are skipped after
                // reporting.
                if (channelOffset >= maxBitCount)
                {

                    XElement meaning = inOrOut;
                    foreach (XElement xel in dataitems)
                    {
                        UInt16 offset = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(xel, "BitOffset"));
                        if (offset == channelOffset)
                        {
                            meaning = xel;
                        }
                    }

                    if (Help.CheckSchemaVersion(meaning, this.SupportedGsdmlVersion))
                    {
                        String message = Help.GetMessageString("M_0x00032001_7");
                        String xpath = Help.GetXPath(meaning);
                        IXmlLineInfo meaningXmlLine = meaning;
                        Store.CreateAndAnnounceReport(
                              Gsdml.GSDI.ReportTypes.GsdrtError
                            , meaningXmlLine.LineNumber
                            , meaningXmlLine.LinePosition
                            , message
                            , xpath
                            , ReportCategories.KeyKeyref
                            , "0x00032001_7");
                    }

                    continue;
                }

                UInt16 channelLength = channels[channelOffset];
                if ((channelOffset + channelLength) > maxBitCount)
                {
                    XElement meaning = inOrOut;
                    foreach (XElement xel in dataitems)
                    {
                        UInt16 offset = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(xel, "BitOffset"));
                        if (offset == channelOffset)
                        {
                            meaning = xel;
                        }
                    }

                    if (Help.CheckSchemaVersion(meaning, this.SupportedGsdmlVersion))
                    {
                        String message = Help.GetMessageString("M_0x00032001_7");
                        String xpath = Help.GetXPath(meaning);
                        IXmlLineInfo meaningXmlLine = meaning;
                        Store.CreateAndAnnounceReport(
                              Gsdml.GSDI.ReportTypes.GsdrtError
                            , meaningXmlLine.LineNumber
                            , meaningXmlLine.LinePosition
                            , message
                            , xpath
                            , ReportCategories.KeyKeyref
                            , "0x00032001_7");
                    }

                    continue;
                }

                // BitDataItem entries are replaced by their parent DataItem, so meaning1 and
                // meaning2 are the DataItems holding the channel's first and last bit.
                XElement meaning1 = refToDataItems[channelOffset];
                if (meaning1.Name.LocalName == "BitDataItem")
                    meaning1 = meaning1.Parent;

                XElement meaning2 = refToDataItems[channelOffset + channelLength - 1];
                if (meaning2.Name.LocalName == "BitDataItem")
                    meaning2 = meaning2.Parent;
                // For a channel crossing DataItems, the bit just before its start and the bit just
                // after its end must belong to other DataItems. Example: DataItem A on bits 0 to
                // 7, B on 8 to 15; a channel at 4 of length 8 has bit 3 also in A, so it starts
                // inside A and 0x00032001_8 is reported. A channel within one DataItem is not
                // tested this way.
                if (meaning1 != meaning2)
                {
                    if (channelOffset > 0)
                    {
                        XElement meaningb = refToDataItems[channelOffset - 1];
                        if (meaningb.Name.LocalName == "BitDataItem")
                            meaningb = meaningb.Parent;
                        if (meaningb == meaning1)
                        {
                            XElement meaning = inOrOut;
                            foreach (XElement xel in dataitems)
                            {
                                UInt16 offset = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(xel, "BitOffset"));
                                if (offset == channelOffset)
                                {
                                    meaning = xel;
                                }
                            }
                            if (Help.CheckSchemaVersion(meaning, this.SupportedGsdmlVersion))
                            {
                                String message = Help.GetMessageString("M_0x00032001_8");
                                String xpath = Help.GetXPath(meaning);
                                IXmlLineInfo meaningXmlLine = meaning;
                                Store.CreateAndAnnounceReport(
                                      Gsdml.GSDI.ReportTypes.GsdrtError
                                    , meaningXmlLine.LineNumber
                                    , meaningXmlLine.LinePosition
                                    , message
                                    , xpath
                                    , ReportCategories.KeyKeyref
                                    , "0x00032001_8");
                            }
                        }
                    }
                    // The end test needs a bit after the channel; a channel ending exactly at the
                    // last mapped bit is not tested on that side.
                    if (channelOffset < (maxBitCount - 1) && (channelOffset + channelLength) < refToDataItems.Count)
                    {
                        XElement meaningd = refToDataItems[channelOffset + channelLength];
                        if (meaningd.Name.LocalName == "BitDataItem")
                            meaningd = meaningd.Parent;
                        if (meaningd == meaning2)
                        {
                            XElement meaning = inOrOut;
                            foreach (XElement xel in dataitems)
                            {
                                UInt16 offset = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(xel, "BitOffset"));
                                if (offset == channelOffset)
                                {
                                    meaning = xel;
                                }
                            }
                            if (Help.CheckSchemaVersion(meaning, this.SupportedGsdmlVersion))
                            {
                                String message = Help.GetMessageString("M_0x00032001_8");
                                String xpath = Help.GetXPath(meaning);
                                IXmlLineInfo meaningXmlLine = meaning;
                                Store.CreateAndAnnounceReport(
                                      Gsdml.GSDI.ReportTypes.GsdrtError
                                    , meaningXmlLine.LineNumber
                                    , meaningXmlLine.LinePosition
                                    , message
                                    , xpath
                                    , ReportCategories.KeyKeyref
                                    , "0x00032001_8");
                            }
                        }
                    }
                }

                // The entry here is not replaced by its parent, so a single-bit channel on a
                // BitDataItem passes, and one on a plain DataItem only gets a warning when
                // Help.IsDataTypeUsableAsBitDataItem accepts its type.
                if ((channelLength == 0x01))
                {
                    XElement meaning = refToDataItems[channelOffset];
                    if (meaning.Name.LocalName != "BitDataItem" && Help.IsDataTypeUsableAsBitDataItem(Help.GetAttributeValueFromXElement(meaning, "DataType")))
                    {
                        if (Help.CheckSchemaVersion(meaning, this.SupportedGsdmlVersion))
                        {
                            String message = Help.GetMessageString("M_0x00032001_9");
                            String xpath = Help.GetXPath(meaning);
                            IXmlLineInfo meaningXmlLine = meaning;
                            Store.CreateAndAnnounceReport(
                                  Gsdml.GSDI.ReportTypes.GsdrtWarning
                                , meaningXmlLine.LineNumber
                                , meaningXmlLine.LinePosition
                                , message
                                , xpath
                                , ReportCategories.KeyKeyref
                                , "0x00032001_9");
                        }
                    }
                }

                // Only the DataItems at the channel's first and last bit are recorded as covered;
                // a DataItem lying wholly between them in a longer channel is not added.
                if (!checkedItem.Contains(meaning1))
                    checkedItem.Add(meaning1);

                if (!checkedItem.Contains(meaning2))
                    checkedItem.Add(meaning2);

            }

            // Every DataItem from FindDataItemBits must be covered unless its type is
            // F_MessageTrailer4Byte or F_MessageTrailer5Byte; those trailer types must stay
            // uncovered, so each branch reports the opposite case.
            foreach (XElement checkItem in availableDataItems)
            {
                IXmlLineInfo checkItemInfo = checkItem;
                if (Help.GetAttributeValueFromXElement(checkItem, "DataType") != "F_MessageTrailer4Byte"
                    && Help.GetAttributeValueFromXElement(checkItem, "DataType") != "F_MessageTrailer5Byte"
                    && !checkedItem.Contains(checkItem))
                {
                    if (Help.CheckSchemaVersion(checkItem, this.SupportedGsdmlVersion))
                    {
                        String message = Help.GetMessageString("M_0x00032001_a");
                        String xpath = Help.GetXPath(checkItem);

                        Store.CreateAndAnnounceReport(
                              Gsdml.GSDI.ReportTypes.GsdrtError
                            , checkItemInfo.LineNumber
                            , checkItemInfo.LinePosition
                            , message
                            , xpath
                            , ReportCategories.KeyKeyref
                            , "0x00032001_a");
                    }

                }
                else if ((Help.GetAttributeValueFromXElement(checkItem, "DataType") == "F_MessageTrailer4Byte"
                            || Help.GetAttributeValueFromXElement(checkItem, "DataType") == "F_MessageTrailer5Byte")
                         && checkedItem.Contains(checkItem))
                {
                    if (Help.CheckSchemaVersion(checkItem, this.SupportedGsdmlVersion))
                    {
                        String message = Help.GetMessageString("M_0x00032001_b");
                        String xpath = Help.GetXPath(checkItem);

                        Store.CreateAndAnnounceReport(
                              Gsdml.GSDI.ReportTypes.GsdrtError
                            , checkItemInfo.LineNumber
                            , checkItemInfo.LinePosition
                            , message
                            , xpath
                            , ReportCategories.KeyKeyref
                            , "0x00032001_b");
                    }
                }
            }

            // availableBitDataItems uses absolute bit positions, as the range keys do; a
            // BitDataItem passes only when some channel or quality range starts exactly at its
            // bit.
            foreach (KeyValuePair<UInt16, XElement> kvp in availableBitDataItems)
            {
                UInt16 offset = kvp.Key;
                if (!channels.ContainsKey(offset))
                {
                    if (Help.CheckSchemaVersion(kvp.Value, this.SupportedGsdmlVersion))
                    {
                        String message = Help.GetMessageString("M_0x00032001_c");
                        String xpath = Help.GetXPath(kvp.Value);
                        IXmlLineInfo dataItem = kvp.Value;
                        Store.CreateAndAnnounceReport(
                              Gsdml.GSDI.ReportTypes.GsdrtError
                            , dataItem.LineNumber
                            , dataItem.LinePosition
                            , message
                            , xpath
                            , ReportCategories.KeyKeyref
                            , "0x00032001_c");
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the channel layout check for each IOData outside embedded content that has a
        /// Channel whose parent is an Input or Output. Both per-bit maps are built first, input
        /// ranges are collected before output ranges with the other direction's list as second
        /// argument, and only then are both sides checked, so qualities marked OppositeDirection
        /// are already in place. Returns true.
        /// </summary>
        protected virtual bool CheckCn_0X00032001()
        {
            IEnumerable<XElement> ioDatas = this.Gsd.Descendants(NamespaceGsdDef + "IOData");
            Help.RemoveXElementsUnderEmbedded(ref ioDatas, Nsmgr, this.Gsd);
            foreach (XElement ioData in ioDatas)
            {
                SortedList<UInt16, UInt16> inputChannels = new SortedList<UInt16, UInt16>();
                SortedList<UInt16, UInt16> outputChannels = new SortedList<UInt16, UInt16>();

                XElement inputChannel = (from x in ioData.Descendants(NamespaceGsdDef + "Channel") where x.Parent.Name.LocalName == "Input" select x).FirstOrDefault();
                XElement outputChannel = (from x in ioData.Descendants(NamespaceGsdDef + "Channel") where x.Parent.Name.LocalName == "Output" select x).FirstOrDefault();

                // An IOData without any Channel is skipped entirely, so its DataItems are never
                // reported as uncovered.
                if (inputChannel == null && outputChannel == null)
                    continue;

                XElement input = ioData.Element(NamespaceGsdDef + "Input");
                // A missing Input or Output yields empty collections here; the null checks below
                // then skip range collection and checking for that side.
                IList<XElement> inputRefToDataItems = FindDataItemBits(input, out IList<XElement> inputAvailableDataItems, out SortedList<UInt16, XElement> inputAvailableBitDataItems);
                XElement output = ioData.Element(NamespaceGsdDef + "Output");
                IList<XElement> outputRefToDataItems = FindDataItemBits(output, out IList<XElement> outputAvailableDataItems, out SortedList<UInt16, XElement> outputAvailableBitDataItems);

                if (input != null)
                {
                    FindChannels(input, ref inputChannels, ref outputChannels);
                }

                if (output != null)
                {
                    FindChannels(output, ref outputChannels, ref inputChannels);
                }

                if (input != null)
                {
                    CheckCn_0X000320011(input, inputChannels, inputRefToDataItems, inputAvailableDataItems, inputAvailableBitDataItems);
                }
                if (output != null)
                {
                    CheckCn_0X000320011(output, outputChannels, outputRefToDataItems, outputAvailableDataItems, outputAvailableBitDataItems);
                }

            }

            return true;
        }

        /// <summary>
        /// Checks one MaxInputOnBackupDelay attribute. deviceTypeMatches is true when any supported
        /// device type appears in demandedDeviceTypes. A present delay without a type match or
        /// without RT_InputOnBackupAR_Supported true gives 0x00032002_2 on the delay; an absent
        /// delay while both hold gives 0x00032002_3 on the RT attribute. demandedDeviceTypes needs
        /// at least two entries, because both messages format the first two.
        /// </summary>
        protected virtual void CheckInputOnBackupDelay(
            String delayToBeChecked
            , XAttribute backupDelayNode
            , IList<String> demandedDeviceTypes
            , IList<String> supportedDeviceTypes
            , XAttribute rTInputOnBackupArSupportedNode)
        {

            // A missing RT_InputOnBackupAR_Supported counts as false, so the second branch, which
            // needs it true, only runs when that attribute exists and its line info is available.
            Boolean rt_InputOnBackup_ARSupported = false;
            if (rTInputOnBackupArSupportedNode != null)
                rt_InputOnBackup_ARSupported = XmlConvert.ToBoolean(rTInputOnBackupArSupportedNode.Value);

            IXmlLineInfo backupDelayInfo = backupDelayNode;
            IXmlLineInfo rTInputOnBackupArSupportedInfo = rTInputOnBackupArSupportedNode;

            Boolean deviceTypeMatches = false;
            foreach (String supportedDeviceType in supportedDeviceTypes)
            {
                if (demandedDeviceTypes.Contains(supportedDeviceType))
                {
                    deviceTypeMatches = true;
                    break;
                }
            }

            if (backupDelayNode != null && (!deviceTypeMatches || !rt_InputOnBackup_ARSupported))
            {
                if (Help.CheckSchemaVersion(backupDelayNode, this.SupportedGsdmlVersion))
                {
                    String message = String.Format(CultureInfo.InvariantCulture
                                                     , Help.GetMessageString("M_0x00032002_2")
                                                     , delayToBeChecked
                                                     , demandedDeviceTypes[0]
                                                     , demandedDeviceTypes[1]);
                    String xpath = Help.GetXPath(backupDelayNode);
                    Store.CreateAndAnnounceReport(
                          Gsdml.GSDI.ReportTypes.GsdrtError
                        , backupDelayInfo.LineNumber
                        , backupDelayInfo.LinePosition
                        , message
                        , xpath
                        , ReportCategories.KeyKeyref
                        , "0x00032002_2");
                }
            }
            else if (backupDelayNode == null & rt_InputOnBackup_ARSupported && deviceTypeMatches)
            {
                if (Help.CheckSchemaVersion(rTInputOnBackupArSupportedNode, this.SupportedGsdmlVersion))
                {
                    String message = String.Format(CultureInfo.InvariantCulture
                                                    , Help.GetMessageString("M_0x00032002_3")
                                                    , delayToBeChecked
                                                    , demandedDeviceTypes[0]
                                                    , demandedDeviceTypes[1]);
                    String xpath = Help.GetXPath(rTInputOnBackupArSupportedNode);
                    Store.CreateAndAnnounceReport(
                          Gsdml.GSDI.ReportTypes.GsdrtError
                        , rTInputOnBackupArSupportedInfo.LineNumber
                        , rTInputOnBackupArSupportedInfo.LinePosition
                        , message
                        , xpath
                        , ReportCategories.KeyKeyref
                        , "0x00032002_3");
                }
            }
        }

        /// <summary>
        /// For each SystemRedundancy outside embedded content, checks S2MaxInputOnBackupDelay
        /// against device types S2 and R2, and R2MaxInputOnBackupDelay against R1 and R2. Example:
        /// parent types {R1}, RT_InputOnBackupAR_Supported true and no R2MaxInputOnBackupDelay
        /// gives 0x00032002_3; if that parent also had S2MaxInputOnBackupDelay, it would get
        /// 0x00032002_2, since R1 is not in {S2, R2}.
        /// </summary>
        protected virtual bool CheckCn_0X00032002()
        {
            IEnumerable<XElement> systemRedundancies = this.Gsd.Descendants(NamespaceGsdDef + "SystemRedundancy");
            Help.RemoveXElementsUnderEmbedded(ref systemRedundancies, Nsmgr, this.Gsd);

            foreach (XElement sysRedElement in systemRedundancies)
            {
                IList<String> supportedDeviceTypes = GetDeviceTypes(sysRedElement.Parent);
                // These attributes may be null; the helper treats a null delay as absent and a
                // null RT attribute as false.
                XAttribute sr_S2MaxInputOnBackupDelay = sysRedElement.Attribute("S2MaxInputOnBackupDelay");
                XAttribute sr_R2MaxInputOnBackupDelay = sysRedElement.Attribute("R2MaxInputOnBackupDelay");
                XAttribute rt_InputOnBackupARSupported = sysRedElement.Attribute("RT_InputOnBackupAR_Supported");

                IList<String> demandedDeviceTypes = new List<String>();
                demandedDeviceTypes.Add("S2");
                demandedDeviceTypes.Add("R2");
                CheckInputOnBackupDelay("S2MaxInputOnBackupDelay", sr_S2MaxInputOnBackupDelay, demandedDeviceTypes, supportedDeviceTypes, rt_InputOnBackupARSupported);
                demandedDeviceTypes = new List<String>();
                demandedDeviceTypes.Add("R1");
                demandedDeviceTypes.Add("R2");
                CheckInputOnBackupDelay("R2MaxInputOnBackupDelay", sr_R2MaxInputOnBackupDelay, demandedDeviceTypes, supportedDeviceTypes, rt_InputOnBackupARSupported);
            }

            return true;
        }

        /// <summary>
        /// Selects MAUTypeLists containing an item with Value 0, then requires such a list to hold
        /// only that single item (0x00032003_1) and reports each Value 0 item whose AdjustSupported
        /// is true (0x00032003_2). Example: a list with items 0 and 16 gets _1; a lone item 0 with
        /// AdjustSupported="true" gets _2.
        /// </summary>
        protected virtual bool CheckCn_0X00032003()
        {
            // The XPath compares Value numerically, so "00" is selected as well as "0"; the gsddef
            // prefix is resolved through Nsmgr.
            const String xPath = "//gsddef:MAUTypeList[gsddef:MAUTypeItem/@Value = 0]";
            IEnumerable<XElement> mauTypeListElements = this.Gsd.XPathSelectElements(xPath, this.Nsmgr);
            Help.RemoveXElementsUnderEmbedded(ref mauTypeListElements, Nsmgr, this.Gsd);

            foreach (XElement mauTypeListElement in mauTypeListElements)
            {
                List<XElement> mauTypeItemElements = mauTypeListElement.Elements(NamespaceGsdDef + "MAUTypeItem").ToList();
                if (mauTypeItemElements.Count > 1)
                {
                    if (Help.CheckSchemaVersion(mauTypeListElement, this.SupportedGsdmlVersion))
                    {
                        String message = Help.GetMessageString("M_0x00032003_1");
                        String xpath = Help.GetXPath(mauTypeListElement);
                        IXmlLineInfo lineInfo = mauTypeListElement;
                        Store.CreateAndAnnounceReport(
                              Gsdml.GSDI.ReportTypes.GsdrtError
                            , lineInfo.LineNumber
                            , lineInfo.LinePosition
                            , message
                            , xpath
                            , ReportCategories.TypeSpecific
                            , "0x00032003_1");
                    }
                }

                IEnumerable<XElement> existingMauTypeItemElements = from x in mauTypeListElement.Elements(NamespaceGsdDef + "MAUTypeItem")
                                                                    where x.Attribute("Value") != null
                                                                    select x;

                // Items without a Value attribute are filtered out, and one list can receive both
                // _1 and _2. An absent or empty AdjustSupported counts as false.
                foreach (XElement existingMauTypeItemElement in existingMauTypeItemElements)
                {
                    String valueStr = Help.GetAttributeValueFromXElement(existingMauTypeItemElement, "Value");
                    UInt16 value = XmlConvert.ToUInt16(valueStr);
                    if (value == 0)
                    {
                        Boolean adjustSupported = false;
                        if (!String.IsNullOrEmpty(Help.GetAttributeValueFromXElement(existingMauTypeItemElement, "AdjustSupported")))
                        {
                            adjustSupported = XmlConvert.ToBoolean(Help.GetAttributeValueFromXElement(existingMauTypeItemElement, "AdjustSupported"));
                        }
                        if (adjustSupported)
                        {
                            if (Help.CheckSchemaVersion(existingMauTypeItemElement, this.SupportedGsdmlVersion))
                            {
                                String message = Help.GetMessageString("M_0x00032003_2");
                                String xpath = Help.GetXPath(existingMauTypeItemElement);
                                IXmlLineInfo lineInfo = existingMauTypeItemElement;
                                Store.CreateAndAnnounceReport(
                                      Gsdml.GSDI.ReportTypes.GsdrtError
                                    , lineInfo.LineNumber
                                    , lineInfo.LinePosition
                                    , message
                                    , xpath
                                    , ReportCategories.TypeSpecific
                                    , "0x00032003_2");
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Each MAUTypeList with an item whose Extension is nonzero must itself have
        /// ExtensionSupported true; an absent or false value gives 0x00032004_1. Items without an
        /// Extension attribute do not select the list, since an XPath comparison over an empty node
        /// set is false.
        /// </summary>
        protected virtual bool CheckCn_0X00032004()
        {
            const string xPath = "//gsddef:MAUTypeList[gsddef:MAUTypeItem/@Extension != 0]";
            IEnumerable<XElement> mauTypeListElements = this.Gsd.XPathSelectElements(xPath, this.Nsmgr);
            Help.RemoveXElementsUnderEmbedded(ref mauTypeListElements, Nsmgr, this.Gsd);

            foreach (XElement mauTypeListElement in mauTypeListElements)
            {
                Boolean extensionSupported = false;
                if (!String.IsNullOrEmpty(Help.GetAttributeValueFromXElement(mauTypeListElement, "ExtensionSupported")))
                {
                    extensionSupported = XmlConvert.ToBoolean(Help.GetAttributeValueFromXElement(mauTypeListElement, "ExtensionSupported"));
                }
                if (!extensionSupported)
                {
                    if (Help.CheckSchemaVersion(mauTypeListElement, this.SupportedGsdmlVersion))
                    {
                        String message = Help.GetMessageString("M_0x00032004_1");
                        String xpath = Help.GetXPath(mauTypeListElement);
                        IXmlLineInfo lineInfo = mauTypeListElement;
                        Store.CreateAndAnnounceReport(
                              Gsdml.GSDI.ReportTypes.GsdrtError
                            , lineInfo.LineNumber
                            , lineInfo.LinePosition
                            , message
                            , xpath
                            , ReportCategories.TypeSpecific
                            , "0x00032004_1");
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// For each port with MAUTypes, each value in the normalised ranges is looked up among its
        /// MAUTypeItems. Items whose Extension is absent, empty or 0 go into withExtension, those
        /// with a nonzero Extension into withoutExtension, first per value kept. A value found only
        /// among extended items gives 0x00032005_2, a nonzero value whose non-extended item lacks
        /// AdjustSupported true gives _3, and a value with no item gives _1 on the port.
        /// </summary>
        protected virtual bool CheckCn_0X00032005()
        {
            IEnumerable<XElement> portSubmoduleItems = from x in this.Gsd.Descendants(NamespaceGsdDef + "PortSubmoduleItem") 
                                                       where x.Attribute("MAUTypes") != null
                                                       select x;
            Help.RemoveXElementsUnderEmbedded(ref portSubmoduleItems, Nsmgr, this.Gsd);
            
            foreach (XElement portSubmoduleItem in portSubmoduleItems)
            {
                XAttribute mauTypesAttribute = portSubmoduleItem.Attribute("MAUTypes");

                List<ValueListHelper.ValueRangeT> valueRanges = ValueListHelper.NormalizeValueList(mauTypesAttribute, Store);

                IEnumerable<XElement> mauTypeItems = portSubmoduleItem.Descendants(NamespaceGsdDef + "MAUTypeItem");

                Dictionary<UInt16, XElement> withoutExtension = new Dictionary<UInt16, XElement>();
                Dictionary<UInt16, XElement> withExtension = new Dictionary<UInt16, XElement>();

                foreach(XElement mauTypeItem in mauTypeItems)
                {
                    var valueStr = Help.GetAttributeValueFromXElement(mauTypeItem, "Value");
                    UInt16 value = XmlConvert.ToUInt16(valueStr);

                    Boolean isWithoutExtension = true;

                    var extensionStr = Help.GetAttributeValueFromXElement(mauTypeItem, "Extension");
                    if (!String.IsNullOrEmpty(extensionStr) && (XmlConvert.ToUInt16(extensionStr) != 0 ))
                        isWithoutExtension = false;

                    if (isWithoutExtension)
                        withExtension.Add(value, mauTypeItem);
                    else
                    {
                        if (!withoutExtension.ContainsKey(value))
                            withoutExtension.Add(value, mauTypeItem);                        
                    }
                }

                // cntErr005_1 counts missing-item reports per port: the inner loop breaks when the
                // tenth is announced and the outer loop breaks on its next pass, so at most ten
                // 0x00032005_1 messages appear per port; _2 and _3 are not counted.
                UInt32 cntErr005_1 = 0;
                for (Int32 x = 0; x < valueRanges.Count; x++)
                {
                    if (cntErr005_1 == 10)
                        break; //prevent from being spammed
                
                    // j mirrors i as a 16-bit value for lookups and messages, and both bounds of a
                    // range are inclusive. Example: range 30..31 with a non-extended item 30 whose
                    // AdjustSupported is true and no item 31 gives nothing for 30 and 0x00032005_1
                    // for 31.
                    UInt16 j = (UInt16)valueRanges[x].From;
                    for (UInt32 i = valueRanges[x].From; i <= valueRanges[x].To; i++)
                    {
                        if (!withExtension.ContainsKey(j) && withoutExtension.TryGetValue(j, out XElement mauTypeItem))
                        {
                            if (Help.CheckSchemaVersion(mauTypeItem, this.SupportedGsdmlVersion))
                            {
                                String message = String.Format(CultureInfo.InvariantCulture
                                                              , Help.GetMessageString("M_0x00032005_2")
                                                              , j);
                                String xpath = Help.GetXPath(mauTypeItem);
                                IXmlLineInfo mauTILinInfo = mauTypeItem;

                                Store.CreateAndAnnounceReport(
                                      Gsdml.GSDI.ReportTypes.GsdrtError
                                    , mauTILinInfo.LineNumber
                                    , mauTILinInfo.LinePosition
                                    , message
                                    , xpath
                                    , ReportCategories.TypeSpecific
                                    , "0x00032005_2");
                            }
                        }
                        else if (withExtension.TryGetValue(j, out XElement mauType))
                        {
                            // Value 0 is exempt from the AdjustSupported demand; check 0x00032003
                            // instead reports a Value 0 item that sets it true.
                            if (j != 0)
                            {
                                Boolean adjustSupported = false;

                                if (!String.IsNullOrEmpty(Help.GetAttributeValueFromXElement(mauType, "AdjustSupported")))
                                {
                                    adjustSupported = XmlConvert.ToBoolean(Help.GetAttributeValueFromXElement(mauType, "AdjustSupported"));
                                }

                                if (!adjustSupported)
                                {
                                    if (Help.CheckSchemaVersion(mauType, this.SupportedGsdmlVersion))
                                    {
                                        String message = String.Format(CultureInfo.InvariantCulture
                                                                        , Help.GetMessageString("M_0x00032005_3")
                                                                        , j);
                                        String xpath = Help.GetXPath(mauType);
                                        IXmlLineInfo mauTypeSuppAdjustInfo = mauType;

                                        Store.CreateAndAnnounceReport(
                                              Gsdml.GSDI.ReportTypes.GsdrtError
                                            , mauTypeSuppAdjustInfo.LineNumber
                                            , mauTypeSuppAdjustInfo.LinePosition
                                            , message
                                            , xpath
                                            , ReportCategories.TypeSpecific
                                            , "0x00032005_3");
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (Help.CheckSchemaVersion(portSubmoduleItem, this.SupportedGsdmlVersion))
                            {
                                String message = String.Format(CultureInfo.InvariantCulture
                                                                , Help.GetMessageString("M_0x00032005_1")
                                                                , j);
                                String xpath = Help.GetXPath(portSubmoduleItem);
                                IXmlLineInfo portSmLinInfo = portSubmoduleItem;

                                Store.CreateAndAnnounceReport(
                                      Gsdml.GSDI.ReportTypes.GsdrtError
                                    , portSmLinInfo.LineNumber
                                    , portSmLinInfo.LinePosition
                                    , message
                                    , xpath
                                    , ReportCategories.KeyKeyref
                                    , "0x00032005_1");
                            }

                            cntErr005_1++;
                            if (cntErr005_1 == 10)
                                break; //prevent from being spammed
                        }
                        j++;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Handles ports without MAUTypes. The version is read from RequiredSchemaVersion on the
        /// port when its parent is a SubmoduleList, otherwise on its grandparent. Only below 2.32
        /// is the port checked: its MAUType, defaulting to 100BASETXFD, is mapped to a number, and
        /// the first MAUTypeItem with that Value must exist (0x00032006_1), have no nonzero
        /// Extension (_2) and not have AdjustSupported true (_3).
        /// </summary>
        protected virtual bool CheckCn_0X00032006()
        {
            IEnumerable<XElement> portSMs = from x in this.Gsd.Descendants(NamespaceGsdDef + "PortSubmoduleItem")
                                            where x.Attribute("MAUTypes") == null
                                            select x;
            Help.RemoveXElementsUnderEmbedded(ref portSMs, Nsmgr, this.Gsd);

            foreach (XElement portSM in portSMs)
            {
                Double pnioVersion = 0.0;
                XElement parent = portSM.Parent;
                if (parent.Name.LocalName == "SubmoduleList")
                {
                    pnioVersion = GetPnioVersion(Help.GetAttributeValueFromXElement(portSM, "RequiredSchemaVersion"));
                }
                else
                {
                    XElement grandParent = parent.Parent;
                    pnioVersion = GetPnioVersion(Help.GetAttributeValueFromXElement(grandParent, "RequiredSchemaVersion"));
                }
                // Example: when GetPnioVersion yields 0.0, the 2.25 default makes 2.25 < 2.32
                // true, so the port is checked; a port yielding 2.32 or more is skipped.
                if (pnioVersion == 0.0)
                    pnioVersion = 2.25;

                if (pnioVersion < 2.32)
                {
                    String mauTypeStr = Help.GetAttributeValueFromXElement(portSM, "MAUType");
                    if (String.IsNullOrEmpty(mauTypeStr))
                        mauTypeStr = "100BASETXFD";

                    // The MAUType name is compared as a number with each MAUTypeItem Value; with
                    // no MAUType attribute the default name is mapped instead.
                    UInt16 mauType = MapMauTypeStringToValue(mauTypeStr);

                    Boolean found = false;

                    IEnumerable<XElement> mauTypeItems = portSM.Descendants(NamespaceGsdDef + "MAUTypeItem");
                    foreach (XElement mauTypeItem in mauTypeItems)
                    {
                        IXmlLineInfo mauTypeItemInfo = mauTypeItem;
                        string valueStr = Help.GetAttributeValueFromXElement(mauTypeItem, "Value");
                        UInt16 value = XmlConvert.ToUInt16(valueStr);

                        if (value == mauType)
                        {
                            UInt16 extension = 0;
                            if (!String.IsNullOrEmpty(Help.GetAttributeValueFromXElement(mauTypeItem, "Extension")))
                            {
                                extension = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(mauTypeItem, "Extension"));
                            }
                            if (extension != 0)
                            {
                                if (Help.CheckSchemaVersion(mauTypeItem, this.SupportedGsdmlVersion))
                                {
                                    String message = String.Format(CultureInfo.InvariantCulture
                                                                    , Help.GetMessageString("M_0x00032006_2")
                                                                    , mauTypeStr);
                                    String xpath = Help.GetXPath(mauTypeItem);

                                    Store.CreateAndAnnounceReport(
                                          Gsdml.GSDI.ReportTypes.GsdrtError
                                        , mauTypeItemInfo.LineNumber
                                        , mauTypeItemInfo.LinePosition
                                        , message
                                        , xpath
                                        , ReportCategories.TypeSpecific
                                        , "0x00032006_2");
                                }
                            }

                            Boolean adjustSupported = false;
                            if (!String.IsNullOrEmpty(Help.GetAttributeValueFromXElement(mauTypeItem, "AdjustSupported")))
                            {
                                adjustSupported = XmlConvert.ToBoolean(Help.GetAttributeValueFromXElement(mauTypeItem, "AdjustSupported"));
                            }
                            if (adjustSupported)
                            {
                                if (Help.CheckSchemaVersion(mauTypeItem, this.SupportedGsdmlVersion))
                                {
                                    String message = String.Format(CultureInfo.InvariantCulture
                                                                    , Help.GetMessageString("M_0x00032006_3")
                                                                    , mauTypeStr);
                                    String xpath = Help.GetXPath(mauTypeItem);
                                    Store.CreateAndAnnounceReport(
                                          Gsdml.GSDI.ReportTypes.GsdrtError
                                        , mauTypeItemInfo.LineNumber
                                        , mauTypeItemInfo.LinePosition
                                        , message
                                        , xpath
                                        , ReportCategories.TypeSpecific
                                        , "0x00032006_3");
                                }
                            }

                            // Only the first matching item is evaluated; later items with the same
                            // Value are not examined.
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        if (Help.CheckSchemaVersion(portSM, this.SupportedGsdmlVersion))
                        {
                            String message = String.Format(CultureInfo.InvariantCulture
                                                            , Help.GetMessageString("M_0x00032006_1")
                                                            , mauTypeStr);
                            String xpath = Help.GetXPath(portSM);
                            IXmlLineInfo portSMLinInfo = portSM;

                            Store.CreateAndAnnounceReport(
                                  Gsdml.GSDI.ReportTypes.GsdrtError
                                , portSMLinInfo.LineNumber
                                , portSMLinInfo.LinePosition
                                , message
                                , xpath
                                , ReportCategories.TypeSpecific
                                , "0x00032006_1");
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The whole condition, MaxRetentionTime present together with ForwardingMode 'Absolute' on
        /// RT_Class3Properties, lives in the XPath, so the loop only gates on the schema version
        /// and announces 0x00032007_1.
        /// </summary>
        protected virtual bool CheckCn_0X00032007()
        {
            const string xPath = "//gsddef:RT_Class3Properties[@MaxRetentionTime and @ForwardingMode = 'Absolute']";
            IEnumerable<XElement> fwmAbsoluteElements = this.Gsd.XPathSelectElements(xPath, this.Nsmgr);
            Help.RemoveXElementsUnderEmbedded(ref fwmAbsoluteElements, Nsmgr, this.Gsd);

            foreach (XElement fwmAbsoluteElement in fwmAbsoluteElements)
            {
                if (Help.CheckSchemaVersion(fwmAbsoluteElement, this.SupportedGsdmlVersion))
                {
                    String message = Help.GetMessageString("M_0x00032007_1");
                    String xpath = Help.GetXPath(fwmAbsoluteElement);
                    IXmlLineInfo lineInfo = fwmAbsoluteElement;
                    Store.CreateAndAnnounceReport(
                          Gsdml.GSDI.ReportTypes.GsdrtError
                        , lineInfo.LineNumber
                        , lineInfo.LinePosition
                        , message
                        , xpath
                        , ReportCategories.TypeSpecific
                        , "0x00032007_1");
                }
            }

            return true;
        }

        /// <summary>
        /// For DAPs whose CertificationInfo has ConformanceClass C and whose PNIO_Version parses to
        /// at least 2.31, each port listed for the DAP in DapToPortDictionary must have
        /// CheckMAUTypeDifferenceSupported true. Otherwise 0x00032008_1 is reported on the port,
        /// naming the DAP's ID; a DAP with no dictionary entry gives no report.
        /// </summary>
        protected virtual bool CheckCn_0X00032008()
        {
            const string xPath = "//gsddef:DeviceAccessPointItem[gsddef:CertificationInfo/@ConformanceClass = 'C']";
            IEnumerable<XElement> dapElements = this.Gsd.XPathSelectElements(xPath, this.Nsmgr);
            Help.RemoveXElementsUnderEmbedded(ref dapElements, Nsmgr, this.Gsd);

            foreach (XElement dapElement in dapElements)
            {
                Double pnioVersionNumber = GetPnioVersion(Help.GetAttributeValueFromXElement(dapElement, "PNIO_Version"));

                if (pnioVersionNumber < 2.31)
                    continue;

                if (DapToPortDictionary.TryGetValue(dapElement, out IList<XElement> portsOfDap))
                {
                    foreach (XElement portElem in portsOfDap)
                    {
                        // An absent or empty CheckMAUTypeDifferenceSupported counts as false and
                        // is reported like an explicit false.
                        Boolean mauTypeDiffContent = false;
                        String checkMAUTypeDifferenceSupported = Help.GetAttributeValueFromXElement(portElem, "CheckMAUTypeDifferenceSupported");
                        if (!String.IsNullOrEmpty(checkMAUTypeDifferenceSupported))
                            mauTypeDiffContent = XmlConvert.ToBoolean(checkMAUTypeDifferenceSupported);
                        if (!mauTypeDiffContent)
                        {
                            if (Help.CheckSchemaVersion(portElem, this.SupportedGsdmlVersion))
                            {
                                String message = String.Format(CultureInfo.InvariantCulture,
                                                               Help.GetMessageString("M_0x00032008_1"),
                                                               Help.GetAttributeValueFromXElement(dapElement, "ID"));
                                String xpath = Help.GetXPath(portElem);
                                IXmlLineInfo portLinInfo = portElem;

                                Store.CreateAndAnnounceReport(
                                      Gsdml.GSDI.ReportTypes.GsdrtError
                                    , portLinInfo.LineNumber
                                    , portLinInfo.LinePosition
                                    , message
                                    , xpath
                                    , ReportCategories.TypeSpecific
                                    , "0x00032008_1");
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks each element carrying DataType, Length and DefaultValue together, outside
        /// embedded content. For string types, Length is compared with the size the default needs
        /// (error, message 0x00032009_1) and the characters are tested for the type's encoding
        /// (error2, message 0x00032009_2). Other data types match no case and pass. Unlike most
        /// checks here, these reports are not gated by Help.CheckSchemaVersion.
        /// </summary>
        protected virtual bool CheckCn_0X00032009()
        {
            IEnumerable<XElement> elements = from x in this.Gsd.Descendants()
                                             where x.Attribute("DataType") != null && x.Attribute("Length") != null && x.Attribute("DefaultValue") != null
                                             select x;
            Help.RemoveXElementsUnderEmbedded(ref elements, Nsmgr, this.Gsd);

            foreach (XElement pnSerStrDatClsElement in elements)
            {
                // Length is parsed as an unsigned 16-bit value; the Length attribute's line info,
                // not the element's, positions both reports.
                UInt16 length = XmlConvert.ToUInt16(pnSerStrDatClsElement.Attribute("Length").Value);
                String datatype = pnSerStrDatClsElement.Attribute("DataType").Value;
                String defaultValue = pnSerStrDatClsElement.Attribute("DefaultValue").Value;

                IXmlLineInfo dataTypeLinInfo = pnSerStrDatClsElement.Attribute("Length");
                Boolean error = false;
                Boolean error2 = false;
                switch (datatype)
                {
                    case "61131_STRING":
                        // The default needs two extra bytes besides one byte per character.
                        // Example: DefaultValue "ABC" needs Length 5 or more, so Length 4 sets
                        // error.
                        if (length < 2 + defaultValue.Length)
                            error = true;

                        // note: the 61131_STRING-DATA-TYPE is always ASCII-encoded, 
                        // the pascal-style string length must be encoded by a byte and not an int
                        try
                        {
                            Encoding enc = Encoding.GetEncoding("us-ascii", EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
                            // ASCIIEncoding replaces non-ASCII characters with '?' by default, so
                            // the > 126 test alone would not catch them. The exception fallback
                            // configured above makes them throw here.
                            byte[] testbytes = enc.GetBytes(defaultValue);
                            // Once non-ASCII characters have thrown, the remaining bytes lie in
                            // 0..127, so the > 126 test singles out byte 127.
                            for (int i = 0; i < testbytes.Length; i++)
                                if (testbytes[i] > 126) error2 = true;
                        }
                        catch (EncoderFallbackException) { error2 = true; }

                        break;

                    case "61131_WSTRING":
                        // Two bytes per character plus four extra: DefaultValue "ABC" needs Length
                        // 10 or more.
                        if (length < 4 + 2 * defaultValue.Length)
                            error = true;

                        try
                        {
                            // Only an EncoderFallbackException from encoding the default sets
                            // error2 here; the resulting bytes are not used otherwise.
                            Encoding enc = Encoding.GetEncoding("ucs-2");
                            byte[] testbytes = enc.GetBytes(defaultValue);
                        }
                        catch (EncoderFallbackException) { error2 = true; }

                        break;

                    case "UnicodeString8":
                        try
                        {
                            Encoding enc = new UTF8Encoding(true, true); // throw bei illegale Zeichen
                            // The limit is counted in UTF-8 bytes, not characters: "é" counts 2,
                            // so Length 1 sets error. An invalid sequence such as an unpaired
                            // surrogate throws instead, setting error2 and leaving error unset.
                            Int32 strLenInBytes = enc.GetByteCount(defaultValue);
                            if (length < strLenInBytes)
                                error = true;
                        }
                        catch (EncoderFallbackException) { error2 = true; }

                        break;

                    case "OctetString_S":
                        // Comma-separated entries of the default are counted and each takes three
                        // bytes, so Length must match exactly. Example: "1,2,3" has two commas,
                        // hence three entries, and Length must be 9.
                        Int32 needed_length = (Regex.Matches(defaultValue, Regex.Escape(",")).Count + 1) * 3;

                        if (length != needed_length)
                            error = true;

                        break;
                }
                if (error)
                {
                    String message = Help.GetMessageString("M_0x00032009_1");
                    String xpath = Help.GetXPath(pnSerStrDatClsElement.Attribute("Length"));

                    Store.CreateAndAnnounceReport(
                          Gsdml.GSDI.ReportTypes.GsdrtError
                        , dataTypeLinInfo.LineNumber
                        , dataTypeLinInfo.LinePosition
                        , message
                        , xpath
                        , ReportCategories.TypeSpecific
                        , "0x00032009_1");
                }

                if (error2)
                {
                    String message = Help.GetMessageString("M_0x00032009_2");
                    String xpath = Help.GetXPath(pnSerStrDatClsElement.Attribute("Length"));

                    Store.CreateAndAnnounceReport(
                          Gsdml.GSDI.ReportTypes.GsdrtError
                        , dataTypeLinInfo.LineNumber
                        , dataTypeLinInfo.LinePosition
                        , message
                        , xpath
                        , ReportCategories.TypeSpecific
                        , "0x00032009_2");
                }
            }

            return true;
        }

        /// <summary>
        /// For each VirtualSubmoduleItem or SubmoduleItem, matched by local name only and outside
        /// embedded content, whose input data IsRioForFaSupported accepts, at least one Channel
        /// must exist under Input or Output; otherwise 0x0003200A_1 is announced with the
        /// ReportType_0X0003200A severity. noError is never changed, so the method returns true.
        /// </summary>
        protected virtual bool CheckCn_0X0003200A()
        {
            bool noError = true;
            IEnumerable<XElement> subModuleItems = from x in this.Gsd.Descendants()
                                                   where ((x.Name.LocalName == "VirtualSubmoduleItem") || (x.Name.LocalName == "SubmoduleItem"))
                                                   select x;
            Help.RemoveXElementsUnderEmbedded(ref subModuleItems, Nsmgr, this.Gsd);

            foreach (XElement subModuleItem in subModuleItems)
            {
                IList<XElement> inputData = GetInputDataItems(subModuleItem);

                if (IsRioForFaSupported(inputData))
                {
                    // Only Channel elements that are direct children of Input or Output under a
                    // direct IOData child are counted here.
                    IEnumerable<XElement> inputChannels = subModuleItem.Elements(NamespaceGsdDef + "IOData").Elements(NamespaceGsdDef + "Input").Elements(NamespaceGsdDef + "Channel");
                    IEnumerable<XElement> outputChannels = subModuleItem.Elements(NamespaceGsdDef + "IOData").Elements(NamespaceGsdDef + "Output").Elements(NamespaceGsdDef + "Channel");

                    if ((inputChannels.Count() == 0) && (outputChannels.Count() == 0))
                    {
                        if (Help.CheckSchemaVersion(subModuleItem, this.SupportedGsdmlVersion))
                        {
                            IXmlLineInfo lineInfo = subModuleItem;
                            String message = Help.GetMessageString("M_0x0003200A_1");
                            String xpath = Help.GetXPath(subModuleItem);

                            Store.CreateAndAnnounceReport(
                                  ReportType_0X0003200A
                                , lineInfo.LineNumber
                                , lineInfo.LinePosition
                                , message
                                , xpath
                                , ReportCategories.TypeSpecific
                                , "0x0003200A_1");
                        }
                    }
                }
            }

            return noError;
        }

        /// <summary>
        /// Checks each MAUTypeItem's Value against the MAUTypes attribute of the element that
        /// contains its MAUTypeList. The value becomes a one-value range and is passed with the
        /// Value attribute to the inherited CheckOneAttributeWithValueList, which decides what to
        /// report. noError stays true.
        /// </summary>
        protected virtual Boolean Check_CN_0x0003200B()
        {
            Boolean noError = true;

            IEnumerable<XElement> mauTypeLists = this.Gsd.Descendants(NamespaceGsdDef + "MAUTypeList");
            Help.RemoveXElementsUnderEmbedded(ref mauTypeLists, Nsmgr, this.Gsd);

            foreach (XElement mauTypeList in mauTypeLists)
            {
                IEnumerable<XElement> mauTypeItems = mauTypeList.Descendants(NamespaceGsdDef + "MAUTypeItem");
                foreach (XElement mauTypeItem in mauTypeItems)
                {
                    XAttribute value = mauTypeItem.Attribute("Value");

                    List<ValueListHelper.ValueRangeT> values = new List<ValueListHelper.ValueRangeT>();
                    ValueListHelper.ValueRangeT coveredRange = new ValueListHelper.ValueRangeT();

                    // The Value is read as a 16-bit number and used for both bounds, so Value 16
                    // becomes the range 16..16.
                    coveredRange.From = coveredRange.To = XmlConvert.ToUInt16(value.Value);
                    values.Add(coveredRange);

                    XElement container = mauTypeList.Parent;
                    CheckOneAttributeWithValueList(value, values, container, "MAUTypes");
                }
            }

            return noError;
        }
    }
}
