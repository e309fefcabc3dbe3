/*
 * Checks a GSD XML document against a set of numbered rules. Each violation is recorded through
 * Store.CreateAndAnnounceReport with the node's line, position, XPath and a rule-specific id. Each
 * check selects nodes by XPath or LINQ to XML and drops those lying under embedded items through
 * the Help.RemoveX...UnderEmbedded helpers. It then tests values with regular expressions, numeric
 * XPath predicates or ranges normalized by ValueListHelper. Every CheckCn method returns true
 * whatever it finds, so results travel only through the report store. The slot rules share the
 * SlotToSlotUsage and SlotAsAllowedValue maps, which CheckSlotUsage fills and CheckCn_0X00010035
 * clears after each UseableModules or UseableSubmodules container.
 */
namespace PnConfigLib.Gsd.Interpreter.Checker
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.XPath;

    /// <summary>
    /// Checker for GSD documents of version 0100.
    /// </summary>
    internal partial class CheckerV0100 : ICheckerObject
    {
        /// <summary>
        /// for all reduction ratios:
        /// check if bit 15 is 0
        /// check if bit 14 is 0
        /// check if bit 12, 11:8, 4:0 are 0 if bit 13 is 0
        /// check if bit 12 is 0 if bit 13 is 1 is 0
        /// check if bit 7 is 1 if bit 13 is 1
        /// check if bit 6 is 1 if bit 13 is 1
        /// check if bit 10, 9, 8 contains the value undefined if bit 13 is 1
        /// </summary>
        /// <returns>true if ok, false if not</returns>
        protected virtual bool CheckCn_0X00010030()
        {
            // ok is never set to false in this method, so the result is true whatever the
            // reduction ratio values are.
            bool ok = true;

            // One union gathers both timing element kinds, so the same attribute rules apply to
            // either.
            const string timingPropertiesExpr = "//gsddef:TimingProperties | //gsddef:RT_Class3TimingProperties";
            // Relative to each timing element, this yields whichever of the three reduction ratio
            // attributes the element carries, from zero to three nodes.
            const string reductionRatioValuesExpr = "./@ReductionRatio | ./@ReductionRatioPow2 | ./@ReductionRatioNonPow2";
            var tpElements = this.Gsd.XPathSelectElements(timingPropertiesExpr, this.Nsmgr);
            // Through ref, the sequence is replaced by one without the elements nested under
            // embedded items.
            Help.RemoveXElementsUnderEmbedded(ref tpElements, this.Nsmgr, this.Gsd);
            foreach (var tpElement in tpElements)
            {
                // XPathEvaluate returns object; for this node-set expression it is an enumerable
                // of XAttribute, hence the cast here and the one below.
                var rrValues = (System.Collections.IEnumerable)tpElement.XPathEvaluate(reductionRatioValuesExpr, this.Nsmgr);
                foreach (var value in rrValues)
                {
                    this.CheckReductionRatioValues((XAttribute)value);
                }
            }

            return ok;
        }

        /// <summary>
        /// If a VirtualSubmoduleItem contains an IOData element, IOCS_Length and IOPS_Length shall be equal to or smaller than 1
        /// </summary>
        /// <returns>true if ok, false if not</returns>
        protected virtual bool CheckCn_0X00010031()
        {
            // XPath 1.0 compares the attributes numerically, and an absent or non-numeric length
            // compares false. Only IOData with a length greater than 1, such as IOPS_Length="2",
            // is selected.
            const string expr = "//gsddef:VirtualSubmoduleItem/gsddef:IOData[(@IOCS_Length > 1) or (@IOPS_Length > 1)]";
            var ioDatas = this.Gsd.XPathSelectElements(expr, this.Nsmgr);
            foreach (var ioData in ioDatas)
            {
                // Each selected IOData element yields one error, placed at the element's own line
                // and column.
                var msg = Help.GetMessageString("M_0x00010031_1");
                var xpath = ioData.GetXPath();
                var li = (IXmlLineInfo)ioData;
                this.Store.CreateAndAnnounceReport(
                    GSDI.ReportTypes.GsdrtError,
                    li.LineNumber,
                    li.LinePosition,
                    msg,
                    xpath,
                    ReportCategories.TypeSpecific,
                    "0x00010031_1");
            }

            return true;
        }

        /// <summary>
        /// A ParameterRecordDataItem not within an EmbeddedItem shall contain a Const or a Ref element
        /// </summary>
        /// <returns>true if ok, false if not</returns>
        protected virtual bool CheckCn_0X00010033()
        {
            // The predicate keeps only items that have neither child, so an item with either Const
            // or Ref passes.
            const string recordDataItemExpr = "//gsddef:RecordDataList/gsddef:ParameterRecordDataItem[not(./gsddef:Const) and not(./gsddef:Ref)]";
            var recordDataItems = this.Gsd.XPathSelectElements(recordDataItemExpr, this.Nsmgr);

            Help.RemoveXElementsUnderEmbedded(ref recordDataItems, this.Nsmgr, this.Gsd);

            // A missing Const or Ref is reported as a warning, not as an error.
            foreach (var recordDataItem in recordDataItems)
            {
                var msg = Help.GetMessageString("M_0x00010033_1");
                var xpath = recordDataItem.GetXPath();
                var li = (IXmlLineInfo)recordDataItem;
                this.Store.CreateAndAnnounceReport(
                    GSDI.ReportTypes.GsdrtWarning,
                    li.LineNumber,
                    li.LinePosition,
                    msg,
                    xpath,
                    ReportCategories.TypeSpecific,
                    "0x00010033_1");
            }

            // A Request not within an EmbeddedItem shall contain a Const or a Ref element
            const string requestItemExpr = "//gsddef:DeviceAccessPointItem/gsddef:ARVendorBlock/gsddef:Request[not(./gsddef:Const) and not(./gsddef:Ref)]";
            var requestItems = this.Gsd.XPathSelectElements(requestItemExpr, this.Nsmgr);

            Help.RemoveXElementsUnderEmbedded(ref requestItems, this.Nsmgr, this.Gsd);

            foreach (var requestItem in requestItems)
            {
                // Same pattern as the record data loop, reported under the separate id
                // 0x00010033_2.
                var msg = Help.GetMessageString("M_0x00010033_2");
                var xpath = requestItem.GetXPath();
                var li = (IXmlLineInfo)requestItem;
                this.Store.CreateAndAnnounceReport(
                    GSDI.ReportTypes.GsdrtWarning,
                    li.LineNumber,
                    li.LinePosition,
                    msg,
                    xpath,
                    ReportCategories.TypeSpecific,
                    "0x00010033_2");
            }

            return true;
        }

        /// <summary>
        /// A ValueItem not within an EmbeddedItem shall contain a Help or Assignments element
        /// </summary>
        /// <returns>true if ok, false if not</returns>
        protected virtual bool CheckCn_0X00010034()
        {
            // Overwritten for each item, and stays empty when nothing matches.
            var msg = string.Empty;
            const string reportSpecificErrorId = "0x00010034_1";
            const string valueItemExpr = "//gsddef:ValueList/gsddef:ValueItem[not(./gsddef:Help) and not(./gsddef:Assignments)]";
            var valueItems = this.Gsd.XPathSelectElements(valueItemExpr, this.Nsmgr);

            Help.RemoveXElementsUnderEmbedded(ref valueItems, this.Nsmgr, this.Gsd);

            foreach (var recordDataItem in valueItems)
            {
                msg = Help.GetMessageString("M_0x00010034_1");
                var xpath = recordDataItem.GetXPath();
                var li = (IXmlLineInfo)recordDataItem;
                // The severity is taken from ReportType_0X00010034 instead of a fixed report type
                // as in the neighbouring checks.
                this.Store.CreateAndAnnounceReport(
                    this.ReportType_0X00010034, 
                    li.LineNumber,
                    li.LinePosition,
                    msg,
                    xpath,
                    ReportCategories.TypeSpecific,
                    reportSpecificErrorId);
            }

            return true;
        }



        /// <summary>
        /// For each element of type UseableModules, all ModuleItemRef elements are checked
        /// For each element of type UseableSubmodules, all ModuleSubmoduleRef elements are checked
        /// </summary>
        /// <param name="moduleItemRef"></param>
        protected virtual void CheckSlotUsage(XElement moduleItemRef)
        {
            // Runs three passes over one ModuleItemRef or SubmoduleItemRef in this order: Allowed,
            // then Used, then Fixed. Each pass expands its attribute's normalized ranges slot by
            // slot. SlotToSlotUsage keeps the strongest claim per slot and the ref holding it, and
            // SlotAsAllowedValue keeps every ref that allows the slot. Both maps persist across
            // calls, so conflicts are found against refs processed earlier in the same container.
            string attrName;

            // Any element not named ModuleItemRef is treated as a submodule ref and uses the
            // Subslot attribute names.
            if (moduleItemRef.Name.LocalName == "ModuleItemRef")
            {
                attrName = "AllowedInSlots";
            }
            else
            {
                attrName = "AllowedInSubslots";
            }

            // Each range has inclusive From and To bounds, and the loop below visits every value
            // between them.
            var slotRanges = this.ValueListHelper.NormalizeValueList(moduleItemRef.Attribute(attrName), this.Store);
            for (int rangeCnt = 0; rangeCnt < slotRanges.Count; rangeCnt++)
            {
                uint from = slotRanges[rangeCnt].From;
                uint to = slotRanges[rangeCnt].To;
                // The cap limits the walk to 0x7FFF and lets the uint loop end without wrapping. A
                // range lying wholly above the cap, such as 0x8001..0x8005, gives from greater
                // than to and is skipped. The bounds themselves are validated in
                // CheckCn_0X00010043.
                if (to > 0x7FFF)
                {
                    to = 0x7FFF;
                }

                while (!(from > to))
                {
                    IList<XElement> assignedModuleItemRef;
                    // The first ref that allows this slot creates the list and later refs append
                    // to it, so a slot can carry several allowing refs.
                    if (!this.SlotAsAllowedValue.TryGetValue(from, out assignedModuleItemRef))
                    {
                        assignedModuleItemRef = new List<XElement>();
                        assignedModuleItemRef.Add(moduleItemRef);
                        this.SlotAsAllowedValue.Add(from, assignedModuleItemRef);
                    }
                    else
                    {
                        assignedModuleItemRef.Add(moduleItemRef);
                        this.SlotAsAllowedValue[from] = assignedModuleItemRef;
                    }

                    SlotInfo info;
                    // Allowed is the weakest claim: it is recorded only on a free slot and never
                    // replaces a Used or Fixed entry.
                    if (!this.SlotToSlotUsage.TryGetValue(from, out info))
                    {
                        info = new SlotInfo {Usage = SlotUsage.Allowed, ModuleItemRef = moduleItemRef};
                        this.SlotToSlotUsage.Add(from, info);
                    }
                    else
                    {
                        // Warns when a different ref has already fixed this slot; the message
                        // names the slot and the fixing ref and is placed at the current ref.
                        // Example: B fixes slot 2 first, then A allows 1..3, which gives one
                        // warning for slot 2 at A.
                        if (info.Usage == SlotUsage.Fixed && moduleItemRef != info.ModuleItemRef)
                        {
                            var msg = string.Format(
                                CultureInfo.InvariantCulture,
                                Help.GetMessageString("M_0x00010035_1"),
                                from,
                                info.ModuleItemRef.GetXPath());
                            var xpath = moduleItemRef.GetXPath();
                            var li = (IXmlLineInfo)moduleItemRef;
                            this.Store.CreateAndAnnounceReport(
                                GSDI.ReportTypes.GsdrtWarning,
                                li.LineNumber,
                                li.LinePosition,
                                msg,
                                xpath,
                                ReportCategories.TypeSpecific,
                                "0x00010035_1");
                        }
                    }

                    from++;
                }
            }

            if (moduleItemRef.Name.LocalName == "ModuleItemRef")
            {
                attrName = "UsedInSlots";
            }
            else
            {
                attrName = "UsedInSubslots";
            }

            // Used pass: a slot may be used by only one ref, and a used claim takes over a slot
            // that is merely allowed.
            var usedInSlots = moduleItemRef.Attribute(attrName);
            var usedInSlotsRanges = this.ValueListHelper.NormalizeValueList(usedInSlots, this.Store);
            for (int rangeCnt = 0; rangeCnt < usedInSlotsRanges.Count; rangeCnt++)
            {
                uint from = usedInSlotsRanges[rangeCnt].From;
                uint to = usedInSlotsRanges[rangeCnt].To;
                if (to > 0x7FFF)
                {
                    to = 0x7FFF;
                }

                while (!(from > to))
                {
                    SlotInfo info;
                    if (!this.SlotToSlotUsage.TryGetValue(from, out info))
                    {
                        info = new SlotInfo {Usage = SlotUsage.Used, ModuleItemRef = moduleItemRef};
                        this.SlotToSlotUsage.Add(from, info);
                    }
                    else
                    {
                        // A slot already used or fixed, by an earlier ref or by this ref, is an
                        // error naming the earlier holder, and the holder is kept.
                        if (info.Usage == SlotUsage.Used || info.Usage == SlotUsage.Fixed)
                        {
                            var msg = string.Format(
                                CultureInfo.InvariantCulture,
                                Help.GetMessageString("M_0x00010035_2"),
                                from,
                                info.ModuleItemRef.GetXPath());
                            var xpath = moduleItemRef.GetXPath();
                            var li = (IXmlLineInfo)moduleItemRef;
                            this.Store.CreateAndAnnounceReport(
                                GSDI.ReportTypes.GsdrtError,
                                li.LineNumber,
                                li.LinePosition,
                                msg,
                                xpath,
                                ReportCategories.TypeSpecific,
                                "0x00010035_2");
                        }
                        else
                        {
                            // An allowed slot is upgraded to Used and taken over by this ref,
                            // while its list of allowing refs is left intact.
                            info.Usage = SlotUsage.Used;
                            info.ModuleItemRef = moduleItemRef;
                            this.SlotToSlotUsage[from] = info;
                        }
                    }

                    from++;
                }
            }

            if (moduleItemRef.Name.LocalName == "ModuleItemRef")
            {
                attrName = "FixedInSlots";
            }
            else
            {
                attrName = "FixedInSubslots";
            }

            // Fixed pass runs after the Used pass, so a slot listed in both UsedInSlots and
            // FixedInSlots of the same ref is reported as a conflict.
            var fixedInSlots = moduleItemRef.Attribute(attrName);
            var fixedInSlotsRanges = this.ValueListHelper.NormalizeValueList(fixedInSlots, this.Store);
            for (int rangeCnt = 0; rangeCnt < fixedInSlotsRanges.Count; rangeCnt++)
            {
                uint from = fixedInSlotsRanges[rangeCnt].From;
                uint to = fixedInSlotsRanges[rangeCnt].To;
                if (to > 0x7FFF)
                {
                    to = 0x7FFF;
                }

                while (!(from > to))
                {
                    SlotInfo info;
                    if (!this.SlotToSlotUsage.TryGetValue(from, out info))
                    {
                        info = new SlotInfo {Usage = SlotUsage.Fixed, ModuleItemRef = moduleItemRef};
                        this.SlotToSlotUsage.Add(from, info);
                    }
                    else
                    {
                        // A conflict with an earlier Used or Fixed entry is an error. A Used entry
                        // is then replaced by this Fixed claim, while an existing Fixed holder
                        // stays.
                        if (info.Usage == SlotUsage.Used || info.Usage == SlotUsage.Fixed)
                        {
                            var msg = string.Format(
                                CultureInfo.InvariantCulture,
                                Help.GetMessageString("M_0x00010035_2"),
                                from,
                                info.ModuleItemRef.GetXPath());
                            var xpath = moduleItemRef.GetXPath();
                            var li = (IXmlLineInfo)moduleItemRef;
                            this.Store.CreateAndAnnounceReport(
                                GSDI.ReportTypes.GsdrtError,
                                li.LineNumber,
                                li.LinePosition,
                                msg,
                                xpath,
                                ReportCategories.TypeSpecific,
                                "0x00010035_2");

                            if (info.Usage == SlotUsage.Used)
                            {
                                info.Usage = SlotUsage.Fixed;
                                info.ModuleItemRef = moduleItemRef;
                                this.SlotToSlotUsage[from] = info;
                            }
                        }

                        else
                        {
                            // The slot was only allowed, so every other ref that allowed it gets a
                            // warning at its own position, naming the slot and this fixing ref.
                            // Example: A allows 1..3 and B then fixes 2, which gives one warning
                            // at A for slot 2.
                            IList<XElement> assignedModuleItemRef;
                            // TryGetValue leaves the list null when no ref allowed the slot, and
                            // the loop condition tolerates that.
                            this.SlotAsAllowedValue.TryGetValue(from, out assignedModuleItemRef);
                            for (int cnt = 0; assignedModuleItemRef != null && cnt < assignedModuleItemRef.Count; cnt++)
                            {
                                // The fixing ref itself is skipped, so allowing and fixing the
                                // same slot on one ref causes no warning.
                                if (moduleItemRef != assignedModuleItemRef[cnt])
                                {
                                    var msg = string.Format(
                                        CultureInfo.InvariantCulture,
                                        Help.GetMessageString("M_0x00010035_1"),
                                        from,
                                        moduleItemRef.GetXPath());
                                    var xpath = assignedModuleItemRef[cnt].GetXPath();
                                    var li = (IXmlLineInfo)assignedModuleItemRef[cnt];
                                    this.Store.CreateAndAnnounceReport(
                                        GSDI.ReportTypes.GsdrtWarning,
                                        li.LineNumber,
                                        li.LinePosition,
                                        msg,
                                        xpath,
                                        ReportCategories.TypeSpecific,
                                        "0x00010035_1");
                                }
                            }

                            this.SlotAsAllowedValue[from] = new List<XElement>();
                            info.Usage = SlotUsage.Fixed;
                            info.ModuleItemRef = moduleItemRef;
                            this.SlotToSlotUsage[from] = info;
                        }
                    }

                    from++;
                }
            }
        }

        /// <summary>
        /// Make sure, that for slot 0 at least one ModuleItem is allowed
        /// </summary>
        /// <returns>true if ok, false if not</returns>
        protected virtual bool CheckCn_0X00010035()
        {
            // Each UseableModules container is checked on its own: its ModuleItemRef children run
            // through CheckSlotUsage in document order.
            var moduleUseables = this.Gsd.Descendants(this.NamespaceGsdDef + "UseableModules");    // query moduleUseables
            Help.RemoveXElementsUnderEmbedded(ref moduleUseables, this.Nsmgr, this.Gsd);
            foreach (var moduleUseable in moduleUseables)
            {
                var itemRefs = moduleUseable.Elements(this.NamespaceGsdDef + "ModuleItemRef");    // query itemRefs
                foreach (var itemRef in itemRefs)
                {
                    this.CheckSlotUsage(itemRef);
                }

                // Without this reset, refs in different containers would be compared as if they
                // shared slots.
                this.SlotToSlotUsage.Clear();
                this.SlotAsAllowedValue.Clear();
            }

            // Same procedure for submodules, where the map keys are subslot numbers.
            var submoduleUseables = this.Gsd.Descendants(this.NamespaceGsdDef + "UseableSubmodules");    // query submoduleUseables
            Help.RemoveXElementsUnderEmbedded(ref submoduleUseables, this.Nsmgr, this.Gsd);
            foreach (var submoduleUseable in submoduleUseables)
            {
                var itemRefs = submoduleUseable.Elements(this.NamespaceGsdDef + "SubmoduleItemRef");    // query itemRefs
                foreach (var itemRef in itemRefs)
                {
                    this.CheckSlotUsage(itemRef);
                }

                this.SlotToSlotUsage.Clear();
                this.SlotAsAllowedValue.Clear();
            }

            return true;
        }

        /// <summary>
        /// Checks whether one of the subslots 0x8000, 0x8100, ..., 0x8F00 is contained in the value list
        /// </summary>
        /// <param name="valueRanges">the normalized value list</param>
        /// <returns>true if one of these subslots is contained, false if not</returns>
        private static bool ContainsInterfaceSubslot(List<ValueListHelper.ValueRangeT> valueRanges)
        {
            // Tests the 16 values 0x8000, 0x8100 up to 0x8F00. For example, a range 0x8001..0x8100
            // hits at 0x8100 and returns true, while 0x8001..0x80FF returns false.
            for (uint subslot = 0x8000u; subslot <= 0x8F00u; subslot += 0x100u)
            {
                if (PnConfigLib.Gsd.Interpreter.ValueListHelper.IsValueInValueList(subslot, valueRanges))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For all Slot attributes:
        /// all indexes are not more than 0x7FFF
        /// For PhysicalSubslots:
        /// none of the subslots 0x8000, 0x8100, ..., 0x8F00 is used and all indexes are not more than 0x8FFF
        /// For Subslot attributes of pluggable ports:
        /// none of the subslots 0x8000, 0x8100, ..., 0x8F00 is used and all indexes are within 0x8000 to 0x8FFF
        /// For all other Subslot attributes:
        /// all indexes are not more than 0x7FFF
        /// FixedInSubslots shall not contain index 0
        /// </summary>
        /// <returns>true if ok, false if not</returns>
        protected virtual bool CheckCn_0X00010043()
        {
            // Matching by local name picks these attributes on any element and in any namespace.
            var slotAttributes = this.Gsd.Descendants().Attributes()
                .Where(attribute => 
                    attribute.Name.LocalName == "PhysicalSlots" ||
                    attribute.Name.LocalName == "AllowedInSlots" ||
                    attribute.Name.LocalName == "FixedInSlots" ||
                    attribute.Name.LocalName == "UsedInSlots");
            Help.RemoveXAttributesUnderEmbedded(ref slotAttributes, this.Nsmgr, this.Gsd);
            foreach (var slotAttribute in slotAttributes)
            {
                var valueRanges = this.ValueListHelper.NormalizeValueList(slotAttribute, this.Store);
                // Only the To of the last normalized range is compared, and an empty list yields 0
                // and no report. For example, "1..3 40000" is reported because its last bound
                // exceeds 0x7FFF.
                var slot = valueRanges.Count > 0 ? valueRanges[valueRanges.Count - 1].To : 0;
                if (slot > 0x7FFF)
                {
                    var msg = Help.GetMessageString("M_0x00010043_3");
                    var xpath = slotAttribute.GetXPath();
                    var li = (IXmlLineInfo)slotAttribute;
                    this.Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg, xpath, ReportCategories.TypeSpecific, "0x00010043_3");
                }
            }

            // Attributes with a plain name matches only attributes without a namespace.
            slotAttributes = this.Gsd.Descendants().Attributes("PhysicalSubslots");
            Help.RemoveXAttributesUnderEmbedded(ref slotAttributes, this.Nsmgr, this.Gsd);
            foreach (var slotAttribute in slotAttributes)
            {
                var valueRanges = this.ValueListHelper.NormalizeValueList(slotAttribute, this.Store);
                // An interface subslot anywhere in the ranges gives one error for the attribute.
                if (ContainsInterfaceSubslot(valueRanges))
                {
                    var msg = Help.GetMessageString("M_0x00010043_4");
                    var xpath = slotAttribute.GetXPath();
                    var li = (IXmlLineInfo)slotAttribute;
                    this.Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg, xpath, ReportCategories.TypeSpecific, "0x00010043_4");
                }

                // Each range whose upper bound exceeds 0x8FFF adds its own report, so one
                // attribute can produce several reports under the same id.
                for (int valuePosition = 0; valuePosition < valueRanges.Count; valuePosition++)
                {
                    var to = valueRanges[valuePosition].To;
                    if (to > 0x8FFFu)
                    {
                        var msg = Help.GetMessageString("M_0x00010043_4");
                        var xpath = slotAttribute.GetXPath();
                        var li = (IXmlLineInfo)slotAttribute;
                        this.Store.CreateAndAnnounceReport(
                            GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg, xpath, ReportCategories.TypeSpecific, "0x00010043_4");
                    }
                }
            }

            slotAttributes = this.Gsd.Descendants().Attributes().Where(
                attribute => attribute.Name.LocalName == "AllowedInSubslots" ||
                             attribute.Name.LocalName == "FixedInSubslots" ||
                             attribute.Name.LocalName == "UsedInSubslots");
            Help.RemoveXAttributesUnderEmbedded(ref slotAttributes, this.Nsmgr, this.Gsd);
            foreach (var slotAttribute in slotAttributes)
            {
                // Only attributes on SubmoduleItemRef are judged here, and the same names on other
                // elements are skipped.
                var subModuleElement = slotAttribute.Parent;
                if (subModuleElement == null || subModuleElement.Name.LocalName != "SubmoduleItemRef")
                {
                    continue;                    
                }

                // The target id, with its whitespace collapsed, is looked up in
                // PluggablePortSubmoduleItems, and a hit selects the stricter port rules below.
                var itemRef = subModuleElement.GetAttributeValueFromXElement("SubmoduleItemTarget").CollapseWhitespace();
                XElement itemPtr;
                this.PluggablePortSubmoduleItems.TryGetValue(itemRef, out itemPtr);
                var hasSubtype = itemPtr != null;
                var valueRanges = this.ValueListHelper.NormalizeValueList(slotAttribute, this.Store);
                if (hasSubtype)
                {
                    // Port subslots must stay within 0x8000..0x8FFF and avoid the interface
                    // subslots. An interface hit gives one report and skips the range test. For
                    // example, 0x8001..0x8003 passes, while 0x7FFF..0x8001 fails on its From.
                    if (ContainsInterfaceSubslot(valueRanges))
                    {
                        var msg = Help.GetMessageString("M_0x00010043_5");
                        var xpath = slotAttribute.GetXPath();
                        var li = (IXmlLineInfo)slotAttribute;
                        this.Store.CreateAndAnnounceReport(
                            GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg, xpath, ReportCategories.TypeSpecific, "0x00010043_5");
                    }
                    else
                    {
                        for (int valuePosition = 0; valuePosition < valueRanges.Count; valuePosition++)
                        {
                            var from = valueRanges[valuePosition].From;
                            var to = valueRanges[valuePosition].To;
                            if (from < 0x8000u || to > 0x8FFFu)
                            {
                                var msg = Help.GetMessageString("M_0x00010043_5");
                                var xpath = slotAttribute.GetXPath();
                                var li = (IXmlLineInfo)slotAttribute;
                                this.Store.CreateAndAnnounceReport(
                                    GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg, xpath, ReportCategories.TypeSpecific, "0x00010043_5");
                            }
                        }
                    }
                }
                else
                {
                    // Other submodules are limited to 0x7FFF, with one report per offending range.
                    for (int valuePosition = 0; valuePosition < valueRanges.Count; valuePosition++)
                    {
                        var to = valueRanges[valuePosition].To; 
                        if (to > 0x7FFFu)
                        {
                            var msg = Help.GetMessageString("M_0x00010043_6");
                            var xpath = slotAttribute.GetXPath();
                            var li = (IXmlLineInfo)slotAttribute;
                            this.Store.CreateAndAnnounceReport(
                                GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg, xpath, ReportCategories.TypeSpecific, "0x00010043_6");
                        }
                    }
                }
            }

            // Subslot 0 in FixedInSubslots is checked from the raw text, apart from the range
            // checks, and its result is ignored.
            CheckSubslotFor0();

            return true;
        }

        /// <summary>
        /// Reports each FixedInSubslots attribute outside embedded items that lists the value 0
        /// written as one or more zeros. It matches the raw attribute text instead of normalized
        /// ranges and returns true in every case.
        /// </summary>
        protected virtual bool CheckSubslotFor0()
        {
            // A run of zeros must start the string or follow a space, and must be followed by the
            // end, a space or "..". So "0..4" and "1 00 5" match, while "10 20" and "1..0" do not.
            const string fixedInSubslotsValueStringPattern = @"^(.* )?0+((\.\.| ).*)?$";
            var fixedInSubslots = this.Gsd.Descendants().Attributes("FixedInSubslots");
            Help.RemoveXAttributesUnderEmbedded(ref fixedInSubslots, this.Nsmgr, this.Gsd);
            foreach (var fixedInSubslot in fixedInSubslots)
            {
                var match = Regex.Match(fixedInSubslot.Value, fixedInSubslotsValueStringPattern);
                if (match.Success)
                {
                    var msg = Help.GetMessageString("M_0x00010043_1");
                    var xpath = fixedInSubslot.GetXPath();
                    var li = (IXmlLineInfo)fixedInSubslot;
                    this.Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError,
                        li.LineNumber,
                        li.LinePosition,
                        msg,
                        xpath,
                        ReportCategories.TypeSpecific,
                        "0x00010043_1");
                }
            }

            return true;
        }

        /// <summary>
        /// A constant value of a ParameterRecordDataItem shall follow the format
        /// 0x**,0x**,...,0x**. This means a series of 0x followed by exactly 2 hexadecimal values per byte of
        /// the record data, split with ','
        /// </summary>
        /// <returns>true if ok, false if not</returns>
        protected virtual bool CheckCn_0X00010044()
        {
            // Only the Data attributes of Const children directly under ParameterRecordDataItem
            // are checked.
            var datas = this.Gsd.Descendants(this.NamespaceGsdDef + "ParameterRecordDataItem").Elements(this.NamespaceGsdDef + "Const").Attributes("Data");  // consts
            Help.RemoveXAttributesUnderEmbedded(ref datas, this.Nsmgr, this.Gsd);
            foreach (var data in datas)
            {
                var s = data.Value;
                // Accepts one or more comma-separated bytes of exactly two hex digits each, with
                // no spaces. "0x01,0xAB" passes, while "0x1,0x02", "0x01, 0x02" and an empty value
                // fail.
                if (!Regex.IsMatch(s, "^(0x[0-9a-fA-F][0-9a-fA-F],)*0x[0-9a-fA-F][0-9a-fA-F]$"))
                {
                    var msg = Help.GetMessageString("M_0x00010044_1");
                    var xpath = data.GetXPath();
                    var li = (IXmlLineInfo)data;
                    this.Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError,
                        li.LineNumber,
                        li.LinePosition,
                        msg,
                        xpath,
                        ReportCategories.TypeSpecific,
                        "0x00010044_1");
                }
            }

            return true;
        }

        /// <summary>
        /// A VendorID shall follow the format 0x****
        /// </summary>
        /// <returns>true if ok, false if not</returns>
        protected virtual bool CheckCn_0X00010045()
        {
            var ids = this.Gsd.Descendants(this.NamespaceGsdDef + "DeviceIdentity").Attributes("VendorID");    // IDs
            Help.RemoveXAttributesUnderEmbedded(ref ids, this.Nsmgr, this.Gsd);
            foreach (var id in ids)
            {
                var s = id.Value;
                // Accepts a lower-case 0x prefix followed by one to four hex digits of either
                // case. "0x2A" and "0x002A" pass, while "0x12345", "2A" and "0X2A" fail.
                if (!Regex.IsMatch(s, "^0x[0-9a-fA-F]{1,4}$"))
                {
                    var msg = Help.GetMessageString("M_0x00010045_1");
                    var xpath = id.GetXPath();
                    var li = (IXmlLineInfo)id;
                    this.Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError,
                        li.LineNumber,
                        li.LinePosition,
                        msg,
                        xpath,
                        ReportCategories.TypeSpecific,
                        "0x00010045_1");
                }
            }

            return true;
        }

        /// <summary>
        /// A DeviceID shall follow the format 0x****
        /// </summary>
        /// <returns>true if ok, false if not</returns>
        protected virtual bool CheckCn_0X00010046()
        {
            var ids = this.Gsd.Descendants(this.NamespaceGsdDef + "DeviceIdentity").Attributes("DeviceID");    // IDs
            Help.RemoveXAttributesUnderEmbedded(ref ids, this.Nsmgr, this.Gsd);
            foreach (var id in ids)
            {
                var s = id.Value;
                // Same form as VendorID: one to four hex digits after a lower-case 0x prefix.
                if (!Regex.IsMatch(s, "^0x[0-9a-fA-F]{1,4}$"))
                {
                    var msg = Help.GetMessageString("M_0x00010046_1");
                    var xpath = id.GetXPath();
                    var li = (IXmlLineInfo)id;
                    this.Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError,
                        li.LineNumber,
                        li.LinePosition,
                        msg,
                        xpath,
                        ReportCategories.TypeSpecific,
                        "0x00010046_1");
                }
            }

            return true;
        }

        /// <summary>
        /// A ModuleIdentNumber shall follow the format 0x********
        /// </summary>
        /// <returns>true if ok, false if not</returns>
        protected virtual bool CheckCn_0X00010047()
        {
            var ids = this.Gsd.Descendants(this.NamespaceGsdDef + "DeviceAccessPointItem").Attributes("ModuleIdentNumber");    // IDs
            Help.RemoveXAttributesUnderEmbedded(ref ids, this.Nsmgr, this.Gsd);
            foreach (var id in ids)
            {
                var s = id.Value;
                // Up to eight hex digits are allowed, so "0x00000010" passes and "0x100000000"
                // fails.
                if (!Regex.IsMatch(s, "^0x[0-9a-fA-F]{1,8}$"))
                {
                    var msg = Help.GetMessageString("M_0x00010047_1");
                    var xpath = id.GetXPath();
                    var li = (IXmlLineInfo)id;
                    this.Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError,
                        li.LineNumber,
                        li.LinePosition,
                        msg,
                        xpath,
                        ReportCategories.TypeSpecific,
                        "0x00010047_1");
                }
            }

            return true;
        }

        /// <summary>
        /// A DNS compatible name consists of labels separated by '.'. Each label contains one to sixty-three
        /// alphanumeric characters 0-9, a-z, A-Z and hyphen (-). To be compatible with the DNS convention the
        /// first and last character in a label shall not be a hyphen (-).
        /// </summary>
        /// <param name="an">the attribute holding the DNS compatible name</param>
        /// <returns>true if ok, false if not</returns>
        protected virtual bool DoSchemaCheck_0X00010048(XAttribute an)
        {
            var eachToplevelDomain = an.Value;
            // Each dot-separated label is 1 to 63 characters long and must start and end with an
            // alphanumeric character; only its inner characters may be hyphens. Empty labels,
            // leading or trailing dots and edge hyphens fail. "dev-1.plant" passes, while
            // "-dev.plant" and "dev..plant" fail.
            if (!Regex.IsMatch(eachToplevelDomain, @"^[0-9a-zA-Z]([0-9a-zA-Z\-]{0,61}[0-9a-zA-Z])?(\.[0-9a-zA-Z]([0-9a-zA-Z\-]{0,61}[0-9a-zA-Z])?)*$"))
            {
                var msg = Help.GetMessageString("M_0x00010048_1");
                var xpath = an.GetXPath();
                var li = (IXmlLineInfo)an;
                this.Store.CreateAndAnnounceReport(
                    GSDI.ReportTypes.GsdrtError,
                    li.LineNumber,
                    li.LinePosition,
                    msg,
                    xpath,
                    ReportCategories.TypeSpecific,
                    "0x00010048_1");

                // Schema check for domain failes, stop further checks.
                return false;
            }

            return true;
        }

        protected virtual bool CheckCn_0X00010048()
        {
            // Only DNS_CompatibleName attributes on DeviceAccessPointItem elements outside
            // embedded items are checked.
            var names = this.Gsd.Descendants(this.NamespaceGsdDef + "DeviceAccessPointItem").Attributes("DNS_CompatibleName");    // names
            Help.RemoveXAttributesUnderEmbedded(ref names, this.Nsmgr, this.Gsd);
            foreach (var name in names)
            {
                var li = (IXmlLineInfo)name;
                var s = name.Value;

                // A name longer than 240 characters is reported, but the remaining tests for this
                // name still run.
                if (s.Length > 240)
                {
                    var msg = Help.GetMessageString("M_0x00010048_2");
                    var xpath = name.GetXPath();
                    this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg, xpath, ReportCategories.TypeSpecific, "0x00010048_2");
                }

                // A syntax failure returns from the whole method, so DNS_CompatibleName attributes
                // after this one are not examined.
                if (!this.DoSchemaCheck_0X00010048(name))
                {
                    // Schema check for domain failes, stop further checks.
                    return true;
                }
                
                // Rejects names whose first label is port- with exactly three digits, optionally
                // followed by a hyphen and exactly five digits. "port-001" and "port-001-00002.x"
                // match, while "port-0012" does not.
                if (Regex.IsMatch(s, "^port\\-[0-9]{3}(?:$|\\.)") || Regex.IsMatch(s, "^port\\-[0-9]{3}\\-[0-9]{5}(?:$|\\.)"))
                {
                    var msg = Help.GetMessageString("M_0x00010048_3");
                    var xpath = name.GetXPath();
                    this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg, xpath, ReportCategories.TypeSpecific, "0x00010048_3");
                }

                // Rejects names made of exactly four dot-separated groups of one to three digits.
                // Group values are not range-checked, so a group of 999 still matches.
                if (Regex.IsMatch(s, "^[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}$"))
                {
                    var msg = Help.GetMessageString("M_0x00010048_4");
                    var xpath = name.GetXPath();
                    this.Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg, xpath, ReportCategories.TypeSpecific, "0x00010048_4");
                }
            }

            return true;
        }
    }
}
