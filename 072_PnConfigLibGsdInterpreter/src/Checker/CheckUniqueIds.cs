/*
 * Reports GSD items that share an ident number but differ in ways that matter, at three levels:
 * device access points, modules (each DAP also counts as a module) and submodules. Check wraps
 * each relevant XML element in a DapT, ModuleT or SubmoduleT and records which DAPs each module is
 * usable with and which modules each submodule belongs to. It adds every wrapper to an
 * AllItemGroups collection, which sorts items of one ident number into groups of mutually accepted
 * items. After all items are added, EvaluateGroups compares items from different groups through
 * HasConflictWith, which re-checks compatibility and announces a warning only when both items can
 * meet under DAPs or modules of one group. All XPath queries use the static namespace manager
 * s_Nsmgr, which Check assigns before any comparison runs.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    /// <summary>
    /// Holds the whole uniqueness check: Check is the entry point, and the nested item classes, the
    /// grouping collection and the static compare helpers serve it.
    /// </summary>
    class CheckUniqueIds
    {
        /// <summary>
        /// Namespace manager that resolves the gsddef prefix in every XPath query of this class; it
        /// stays null until Check stores the caller's manager, and each later Check call replaces
        /// it.
        /// </summary>
        private static XmlNamespaceManager s_Nsmgr = null;
        /// <summary>
        /// Matches each run of spaces, tabs, carriage returns and line feeds; CollapseWhitespace
        /// replaces such runs by one space so IDs that differ only in whitespace compare equal.
        /// </summary>
        private static System.Text.RegularExpressions.Regex s_CollapseWhitespaceRegex =
            new System.Text.RegularExpressions.Regex(@"[ \t\n\r]+");
        /// <summary>
        /// Common base of the three item kinds, carrying the wrapped XML element and the ident
        /// number AllItemGroups keys on. Both virtual methods throw here, so every type stored in
        /// AllItemGroups must override them, as DapT, ModuleT and SubmoduleT do.
        /// </summary>
        private class ItemT
        {
            /// <summary>
            /// Grouping key; the base constructor leaves it 0 and each derived constructor reads it
            /// from its own hexadecimal attribute.
            /// </summary>
            public uint IdentNumber;
            /// <summary>
            /// The DAP, module or submodule element this item wraps; the compare helpers read its
            /// attributes and children, and the report texts take its ID from it.
            /// </summary>
            public XmlElement X;

            public ItemT(XmlElement x)
            {
                X = x;
            }

            /// <summary>
            /// Overrides compare this item with another of the same derived type and set reason to
            /// a short text naming the first difference found.
            /// </summary>
            public virtual bool IsCompatibleWith(ItemT item, out string reason)
            {
                throw new InvalidOperationException();
            }

            /// <summary>
            /// Overrides decide whether two items from different groups really clash; if so they
            /// announce one warning to store and return true, which makes EvaluateGroups stop
            /// scanning that pair of groups.
            /// </summary>
            public virtual bool HasConflictWith(ItemT item, ReportStore store)
            {
                throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Wraps a DeviceAccessPointItem element for the DAP-against-DAP pass; its ident number is
        /// the DAP's ModuleIdentNumber attribute.
        /// </summary>
        private class DapT : ItemT
        {
            /// <summary>
            /// The group list AllItemGroups.Add returned for this DAP; ModuleT and SubmoduleT
            /// compare these lists by reference to tell whether two DAPs landed in the same
            /// compatibility group.
            /// </summary>
            public List<DapT> DapGroup;

            public DapT(XmlElement x)
                : base(x)
            {
                // ReadHex32 drops the first two characters and parses the rest as hexadecimal, so
                // "0x0000001A" gives 26; a missing attribute yields an empty string, and
                // Substring(2) on it throws.
                IdentNumber = ReadHex32(x, "ModuleIdentNumber");
            }

            // Compare IOConfigData/MaxInputLength, MaxOutputLength, MaxDataLength, MaxApplicationInputLength, MaxApplicationOutputLength, MaxApplicationDataLength

            static private bool IsCompatibleIOConfigData(XmlElement xeDap1, XmlElement xeDap2, out string reason)
            {
                // Both DAPs must have IOConfigData: a missing element leaves null here, and the
                // helpers below dereference both elements.
                XmlElement xeIOConfigData1 = (XmlElement)xeDap1.SelectSingleNode("gsddef:IOConfigData", s_Nsmgr);
                XmlElement xeIOConfigData2 = (XmlElement)xeDap2.SelectSingleNode("gsddef:IOConfigData", s_Nsmgr);
                string path = "IOConfigData/";
                // The checks stop at the first difference, so reason names a single attribute; the
                // mandatory helper throws FormatException when the attribute is absent, because an
                // empty string cannot be parsed as a number.
                if (!IsMandatoryUInt16AttributeSame(xeIOConfigData1, xeIOConfigData2, path, "MaxInputLength", out reason)) return false;
                if (!IsMandatoryUInt16AttributeSame(xeIOConfigData1, xeIOConfigData2, path, "MaxOutputLength", out reason)) return false;
                // For these optional lengths, presence on only one DAP counts as a difference; no
                // default value is assumed.
                if (!IsOptionalUInt16AttributeSame(xeIOConfigData1, xeIOConfigData2, path, "MaxDataLength", out reason)) return false;
                if (!IsOptionalUInt16AttributeSame(xeIOConfigData1, xeIOConfigData2, path, "MaxApplicationInputLength", out reason)) return false;
                if (!IsOptionalUInt16AttributeSame(xeIOConfigData1, xeIOConfigData2, path, "MaxApplicationOutputLength", out reason)) return false;
                if (!IsOptionalUInt16AttributeSame(xeIOConfigData1, xeIOConfigData2, path, "MaxApplicationDataLength", out reason)) return false;

                reason = "";
                return true;
            }

            // Compare ARVendorBlock/Request (all RecordDataBase attributes)

            static private bool IsCompatibleArVendorBlock(XmlElement xeDap1, XmlElement xeDap2, out string reason)
            {
                // An ARVendorBlock present on exactly one DAP makes the DAPs incompatible; when
                // neither has one there is nothing more to compare.
                XmlElement xeArVendorBlock1 = (XmlElement)xeDap1.SelectSingleNode("gsddef:ARVendorBlock", s_Nsmgr);
                XmlElement xeArVendorBlock2 = (XmlElement)xeDap2.SelectSingleNode("gsddef:ARVendorBlock", s_Nsmgr);
                if (xeArVendorBlock1 == null && xeArVendorBlock2 != null)
                {
                    reason = "ARVendorBlock missing on first DAP";
                    return false;
                }
                if (xeArVendorBlock1 != null && xeArVendorBlock2 == null)
                {
                    reason = "ARVendorBlock missing on second DAP";
                    return false;
                }
                if (xeArVendorBlock1 == null)
                {
                    reason = "";
                    return true;
                }

                // The Request children are handed to the record data comparison, which parses
                // their Length attribute and their Const and Ref children.
                XmlElement xeRequest1 = (XmlElement)xeArVendorBlock1.SelectSingleNode("gsddef:Request", s_Nsmgr);
                XmlElement xeRequest2 = (XmlElement)xeArVendorBlock2.SelectSingleNode("gsddef:Request", s_Nsmgr);
                string path = "ARVendorBlock/Request/";
                // Differing constant bytes alone can still pass here, because
                // IsCompatibleRecordDataBase rates such cases as a mode switch; Ref or Length
                // differences make it fail.
                if (!IsCompatibleRecordDataBase(xeRequest1, xeRequest2, path, out reason)) return false;

                // Note that RequiredApplicationVersion shall not be compared

                reason = "";
                return true;
            }

            // Compare SystemRedundancy/DeviceType (attribute), MaxSwitchOverTime, PrimaryAR_OnBothNAPsSupported, RT_InputOnBackupAR_Supported, NumberOfAR_Sets
            // (order of attributes is irrelevant)

            static private bool IsCompatibleSystemRedundancy(XmlElement xeDap1, XmlElement xeDap2, out string reason)
            {
                // SystemRedundancy follows the same presence rule as ARVendorBlock: present on one
                // DAP only is incompatible, absent on both is compatible.
                XmlElement xeSystemRedundancy1 = (XmlElement)xeDap1.SelectSingleNode("gsddef:SystemRedundancy", s_Nsmgr);
                XmlElement xeSystemRedundancy2 = (XmlElement)xeDap2.SelectSingleNode("gsddef:SystemRedundancy", s_Nsmgr);
                if (xeSystemRedundancy1 == null && xeSystemRedundancy2 != null)
                {
                    reason = "SystemRedundancy missing on first DAP";
                    return false;
                }
                if (xeSystemRedundancy1 != null && xeSystemRedundancy2 == null)
                {
                    reason = "SystemRedundancy missing on second DAP";
                    return false;
                }
                if (xeSystemRedundancy1 == null)
                {
                    reason = "";
                    return true;
                }
                string path = "SystemRedundancy/";
                // DeviceType is compared as raw text; GetAttribute yields an empty string for a
                // missing attribute, so absence on both sides matches and absence on one side
                // differs.
                string deviceType1 = xeSystemRedundancy1.GetAttribute("DeviceType");
                string deviceType2 = xeSystemRedundancy2.GetAttribute("DeviceType");
                if (deviceType1 != deviceType2)
                {
                    reason = path + "@DeviceType different";
                    return false;
                }
                if (!IsMandatoryUInt16AttributeSame(xeSystemRedundancy1, xeSystemRedundancy2, path, "MaxSwitchOverTime", out reason))
                    return false;
                // No default here: PrimaryAR_OnBothNAPsSupported present on one side only is a
                // difference, while "1" and "true" compare equal because both parse to true.
                if (!IsOptionalBoolAttributeSame(xeSystemRedundancy1, xeSystemRedundancy2, path, "PrimaryAR_OnBothNAPsSupported", out reason))
                    return false;
                // A missing RT_InputOnBackupAR_Supported counts as false, so an absent attribute
                // and an explicit "false" are equal.
                if (!IsOptionalBoolAttributeWithDefaultValueSame(xeSystemRedundancy1, xeSystemRedundancy2, "", "RT_InputOnBackupAR_Supported", false, out reason))
                    return false;
                // A missing NumberOfAR_Sets counts as 1: absent versus "1" is compatible, absent
                // versus "2" is not.
                if (!IsOptionalUInt8AttributeWithDefaultValueSame(xeSystemRedundancy1, xeSystemRedundancy2, path, "NumberOfAR_Sets", 1, out reason))
                    return false;

                reason = "";
                return true;
            }

            // DAP compatibility
            // Compare DAP/PhysicalSlots
            // Compare DAP/FixedInSlots
            // Compare DAP/AllowedInSlots
            // Compare DAP/ObjectUUID_LocalIndex
            // Compare DAP/PhysicalSubslots
            // Compare DAP/MaxSupportedRecordSize
            // Compare DAP/SharedDeviceSupported
            // Compare DAP/SharedInputSupported
            // Compare DAP/CIR_Supported
            // Compare DAP/PrmBeginPrmEndSequenceSupported
            // Compare DAP/IOConfigData (all attributes, order irrelevant)
            // Compare DAP/ARVendorBlock/Request (all RecordDataBase attributes, can be missing on one device) (see below)
            // Compare DAP/SystemRedundancy (can be missing on one device) (see below)
            // Compare existence of DAP/FieldbusIntegrationSlots

            public override bool IsCompatibleWith(ItemT item, out string reason)
            {
                // The checks run in a fixed order and stop at the first mismatch, whose text
                // becomes reason; when several attributes differ, this order decides which single
                // difference is reported.
                XmlElement thisDap = this.X;
                XmlElement otherDap = item.X;

                string physicalSlots1 = thisDap.GetAttribute("PhysicalSlots");
                string physicalSlots2 = otherDap.GetAttribute("PhysicalSlots");
                // IsValueListSame compares normalized range sets, so "1..3" and "3 1 2" are equal,
                // both becoming the single range 1..3. An absent attribute reads as an empty
                // string, which NormalizeValueList cannot parse, so both DAPs need PhysicalSlots
                // and FixedInSlots.
                if (!IsValueListSame(physicalSlots1, physicalSlots2))
                {
                    reason = "@PhysicalSlots different";
                    return false;
                }

                string fixedInSlots1 = thisDap.GetAttribute("FixedInSlots");
                string fixedInSlots2 = otherDap.GetAttribute("FixedInSlots");
                if (!IsValueListSame(fixedInSlots1, fixedInSlots2))
                {
                    reason = "@FixedInSlots different";
                    return false;
                }

                // AllowedInSlots is compared only if at least one DAP has it, and a DAP without it
                // falls back to its FixedInSlots. Example: the first DAP has
                // AllowedInSlots="0..1", the second has none but FixedInSlots="0 1"; both
                // normalize to 0..1 and match.
                XmlAttribute allowedInSlots1 = thisDap.GetAttributeNode("AllowedInSlots");
                XmlAttribute allowedInSlots2 = otherDap.GetAttributeNode("AllowedInSlots");
                if (allowedInSlots1 != null || allowedInSlots2 != null)
                {
                    if (allowedInSlots1 == null)
                        allowedInSlots1 = thisDap.GetAttributeNode("FixedInSlots");
                    if (allowedInSlots2 == null)
                        allowedInSlots2 = otherDap.GetAttributeNode("FixedInSlots");
                    if (!IsValueListSame(allowedInSlots1.Value, allowedInSlots2.Value))
                    {
                        reason = "@AllowedInSlots different";
                        return false;
                    }
                }

                // ObjectUUID_LocalIndex is mandatory: its absence throws instead of counting as a
                // difference.
                if (!IsMandatoryUInt16AttributeSame(thisDap, otherDap, "", "ObjectUUID_LocalIndex", out reason)) return false;
                // Absent PhysicalSubslots on both DAPs is fine, present on one only is a
                // difference, otherwise the value lists must match.
                if (!IsCompatiblePhysicalSubslots(thisDap, otherDap, out reason)) return false;
                // An absent MaxSupportedRecordSize is taken as 4068, so absent and an explicit
                // 4068 are the same.
                if (!IsOptionalUInt32AttributeWithDefaultValueSame(thisDap, otherDap, "", "MaxSupportedRecordSize", 4068, out reason))
                    return false;
                // These four flags default to false when absent, so an omitted flag equals an
                // explicit "false".
                if (!IsOptionalBoolAttributeWithDefaultValueSame(thisDap, otherDap, "", "SharedDeviceSupported", false, out reason)) return false;
                if (!IsOptionalBoolAttributeWithDefaultValueSame(thisDap, otherDap, "", "SharedInputSupported", false, out reason)) return false;
                if (!IsOptionalBoolAttributeWithDefaultValueSame(thisDap, otherDap, "", "CIR_Supported", false, out reason)) return false;
                if (!IsOptionalBoolAttributeWithDefaultValueSame(thisDap, otherDap, "", "PrmBeginPrmEndSequenceSupported", false, out reason)) return false;

                // The nested elements are compared after all attributes, in the order
                // IOConfigData, ARVendorBlock, SystemRedundancy.
                if (!IsCompatibleIOConfigData(thisDap, otherDap, out reason)) return false;

                if (!IsCompatibleArVendorBlock(thisDap, otherDap, out reason)) return false;

                if (!IsCompatibleSystemRedundancy(thisDap, otherDap, out reason)) return false;

                // Only the presence of FieldbusIntegrationSlots is compared; its content is not
                // looked at.
                XmlElement xeFieldbusIntegrationSlots1 = (XmlElement)thisDap.SelectSingleNode("gsddef:FieldbusIntegrationSlots", s_Nsmgr);
                XmlElement xeFieldbusIntegrationSlots2 = (XmlElement)otherDap.SelectSingleNode("gsddef:FieldbusIntegrationSlots", s_Nsmgr);
                if (xeFieldbusIntegrationSlots1 == null && xeFieldbusIntegrationSlots2 != null)
                {
                    reason = "FieldbusIntegrationSlots missing on first DAP";
                    return false;
                }
                if (xeFieldbusIntegrationSlots1 != null && xeFieldbusIntegrationSlots2 == null)
                {
                    reason = "FieldbusIntegrationSlots missing on second DAP";
                    return false;
                }

                reason = "";
                return true;
            }

            /// <summary>
            /// Called by EvaluateGroups for DAPs in different groups of one ident number. Add puts
            /// a DAP into the first group whose members all accept it, so two DAPs in different
            /// groups can still be compatible with each other; this re-check returns false for such
            /// a pair and otherwise announces one warning and returns true.
            /// </summary>
            public override bool HasConflictWith(ItemT item, ReportStore store)
            {
                string reason;
                // The cast requires the other item to be a DapT; AllItemGroups<DapT> only passes
                // DAPs here.
                bool same = IsCompatibleWith((DapT)item, out reason);
                if (same)
                    return false;

                string idAttr1 = "ID='" + X.GetAttribute("ID") + "'";
                string idAttr2 = "ID='" + item.X.GetAttribute("ID") + "'";

                // The XPath is relative and points at this DAP by ID; for ID "DAP1" it reads
                // XPath=../DeviceAccessPointList/DeviceAccessPointItem[@ID='DAP1'].
                string xpath = "XPath=" +
                    "../DeviceAccessPointList/DeviceAccessPointItem" +
                    "[@" + idAttr1 + "]";

                string topic = "The DeviceAccessPoints (DAPs) " + idAttr1 + " and " + idAttr2 +
                    " are incompatible and thus need different ModuleIdentNumbers." +
                    Environment.NewLine +
                    "Reason: " + reason;

                // Same report type, category and code as the module and submodule conflict
                // warnings in this class; only the topic text and the XPath differ.
                store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, 0, 0, topic, xpath, ReportCategories.General, "0x00010015");

                return true;
            }
        }
        /// <summary>
        /// Wraps an element for the module-against-module pass: either a DeviceAccessPointItem
        /// (IsDap true) or a ModuleItem. DAPs and modules both carry a ModuleIdentNumber, so they
        /// are grouped together and a DAP may clash with a module.
        /// </summary>
        private class ModuleT : ItemT
        {
            /// <summary>
            /// Group list returned by AllItemGroups.Add for this module; SubmoduleT.HasConflictWith
            /// compares these lists by reference.
            /// </summary>
            public List<ModuleT> ModuleGroup;
            /// <summary>
            /// Set by Check after construction; true for the ModuleT built from a DAP element.
            /// </summary>
            public bool IsDap;
            /// <summary>
            /// DAPs this module can be used with: a DAP's own ModuleT lists only itself, and a
            /// ModuleItem gains an entry for each DAP whose UseableModules reference resolves to
            /// it.
            /// </summary>
            public List<DapT> Daps;

            public ModuleT(XmlElement x)
                : base(x)
            {
                // Check fills Daps after construction, starting from this empty list.
                IdentNumber = ReadHex32(x, "ModuleIdentNumber");
                Daps = new List<DapT>();
            }

            // A module is either a DeviceAccessPointItem or a ModuleItem.
            // Compare the module type (DAP versus Module)
            // Compare PhysicalSubslots
            // Compare ModuleItem/FieldbusType (only for modules)

            public override bool IsCompatibleWith(ItemT item, out string reason)
            {
                // A DAP and a ModuleItem with the same ident number are never compatible, whatever
                // their attributes.
                if (this.IsDap != ((ModuleT)item).IsDap)
                {
                    reason = "Different module type (DAP versus Module)";
                    return false;
                }

                if (!IsCompatiblePhysicalSubslots(this.X, item.X, out reason)) return false;

                if (!IsDap)
                {
                    // At this point both sides have the same IsDap value, so FieldbusType is
                    // compared only between two ModuleItems; present on one side only is a
                    // difference.
                    if (!IsOptionalUInt16AttributeSame(this.X, item.X, "", "FieldbusType", out reason)) return false;
                }

                reason = "";
                return true;
            }

            /// <summary>
            /// Looks for a pair of DAPs, one from each module's Daps, that lie in the same DAP
            /// group; only then can both modules be used under compatible DAPs. The first such pair
            /// decides: compatible modules return false without a report, incompatible ones give
            /// one warning and return true. IsCompatibleWith does not depend on the DAPs, so later
            /// pairs would give the same answer; if no pair shares a group, the result is false.
            /// </summary>
            public override bool HasConflictWith(ItemT item, ReportStore store)
            {
                foreach (var a in this.Daps)
                {
                    foreach (var b in ((ModuleT)item).Daps)
                    {
                        // Incompatible modules with the same ident number only conflict
                        // if they can be used with DAPs of the same group

                        if (a.DapGroup != b.DapGroup)
                            continue;

                        // Reaching here means DAPs a and b share a group (the same list object);
                        // the modules are compared only now, and the DAP pair serves for the
                        // report text.
                        string reason;
                        bool same = IsCompatibleWith((ModuleT)item, out reason);
                        if (same)
                            return false;

                        string moduleId = "ID='" + this.X.GetAttribute("ID") + "'";
                        string moduleId2 = "ID='" + item.X.GetAttribute("ID") + "'";

                        // Holds whether the other item, not this one, is a DAP.
                        bool thisItemIsDap = ((ModuleT)item).IsDap;

                        // The XPath points at this item, under the DAP list when it is a DAP and
                        // under the module list otherwise.
                        string xpath =
                            (this.IsDap ? "../DeviceAccessPointList/DeviceAccessPointItem" : "../ModuleList/ModuleItem") +
                            "[@" + moduleId + "]";
                        string topic = "The ";
                        // Three wordings: this item is a DAP, the other item is a DAP, or both are
                        // ModuleItems; for modules M1 and M2 the text starts "The Modules ID='M1'
                        // and ID='M2' are incompatible".
                        if (this.IsDap)
                            topic += "DAP " + moduleId + " and the Module ";
                        else if (thisItemIsDap)
                            topic += "Module " + moduleId + " and the DAP ";
                        else
                            topic += "Modules " + moduleId + " and ";
                        topic += moduleId2 + " are incompatible and thus need different ModuleIdentNumbers." + Environment.NewLine;
                        topic += "The conflict arises e.g. when ";

                        string dapId = "ID='" + a.X.GetAttribute("ID") + "'";
                        string dapId2 = "ID='" + b.X.GetAttribute("ID") + "'";

                        // The DAP named is the one under which the ModuleItem is used: b's DAP
                        // when this item is the DAP, a's when the other item is; for two
                        // ModuleItems one DAP is named if a and b are the same DAP, otherwise
                        // both.
                        if (this.IsDap)
                            topic += "the Module is plugged with the DAP " + dapId2;
                        else if (thisItemIsDap)
                            topic += "the Module is plugged with the DAP " + dapId;
                        else if (a == b)
                            topic += "both Modules are plugged with the DAP " + dapId;
                        else
                            topic += "the first Module is plugged with the DAP " + dapId + " and the second Module is plugged with the DAP " + dapId2;

                        topic += "." + Environment.NewLine;
                        topic += "Reason: " + reason;

                        store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, 0, 0, topic, xpath, ReportCategories.General, "0x00010015");

                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Wraps a submodule element for the submodule pass: an InterfaceSubmoduleItem,
        /// PortSubmoduleItem or VirtualSubmoduleItem inside a module, or a SubmoduleItem or
        /// PortSubmoduleItem from the shared submodule list.
        /// </summary>
        private class SubmoduleT : ItemT
        {
            /// <summary>
            /// Group list returned by AllItemGroups.Add for this submodule.
            /// </summary>
            public List<SubmoduleT> SubmoduleGroup;
            /// <summary>
            /// Modules, DAP modules included, that contain this submodule or list it as usable;
            /// HasConflictWith pairs these up.
            /// </summary>
            public List<ModuleT> Modules;

            public SubmoduleT(XmlElement x)
                : base(x)
            {
                // Parsed like the module ident numbers, by dropping two leading characters and
                // reading hexadecimal.
                IdentNumber = ReadHex32(x, "SubmoduleIdentNumber");

                Modules = new List<ModuleT>();
            }

            // Calculation of allowed bit data items for Unsigned8, Unsigned16, Unsigned32, Unsigned64 and OctetString datatypes
            static private int AllowedBitDataItems(string v, ushort l)
            {
                // Counts the BitDataItems that cover the whole data type, one per bit: 8, 16, 32
                // or 64 for the unsigned types and 8 per octet for OctetString, so Length 3 gives
                // 24. Every other data type yields 0, and throws ArgumentException when a nonzero
                // Length was given.
                switch (v)
                {
                    case "Unsigned8":
                        return 8;
                    case "Unsigned16":
                        return 16;
                    case "Unsigned32":
                        return 32;
                    case "Unsigned64": // only from PN V2.4
                        return 64;
                    case "OctetString": // with @UseAsBits=true
                        return 8 * l;
                    default:
                        if (l != 0)
                        {
                            throw new ArgumentException("Attribute Length is not allowed for this data type");
                        }
                        break;
                }

                return 0;
            }

            /// <summary>
            /// Compares two DataItems at the same position in an Input or Output list: DataType
            /// first, then Length, then the BitDataItems according to which side has them.
            /// </summary>
            static private bool IsCompatibleDataItem(XmlElement xeDataItem1, XmlElement xeDataItem2, string path, out string reason)
            {
                // DataType must match exactly as text; nothing is normalized.
                string dataType1 = xeDataItem1.GetAttribute("DataType");
                string dataType2 = xeDataItem2.GetAttribute("DataType");
                if (dataType1 != dataType2)
                {
                    reason = path + "/@DataType different data type: " + dataType1 + " versus " + dataType2;
                    return false;
                }

                // Length present on one side only is a difference, so after this step both Lengths
                // are equal or both absent.
                if (!IsOptionalUInt16AttributeSame(xeDataItem1, xeDataItem2, path, "Length", out reason)) return false;

                // Reading Length from the first item alone is enough because the check above made
                // both equal; absent means 0.
                ushort length = 0;
                XmlAttribute lengthAttr1 = xeDataItem1.GetAttributeNode("Length");
                if (lengthAttr1 != null)
                {
                    length = XmlConvert.ToUInt16(lengthAttr1.Value);
                }


                // The BitDataItem counts on each side select one of four cases; when neither side
                // has any, nothing more is compared.
                XmlNodeList bits1 = xeDataItem1.SelectNodes("gsddef:BitDataItem", s_Nsmgr);
                XmlNodeList bits2 = xeDataItem2.SelectNodes("gsddef:BitDataItem", s_Nsmgr);

                if (bits1.Count == 0 && bits2.Count != 0)
                {
                    // If the first item has no BitDataItems, @UseAsBits must be set on it
                    // and the BitDataItems of the second one must cover the complete data type

                    XmlAttribute useAsBits1 = xeDataItem1.GetAttributeNode("UseAsBits");
                    if (useAsBits1 == null)
                    {
                        reason = path + ": First submodule has no BitDataItems and @UseAsBits not set, but the second one has BitDataItems";
                        return false;
                    }

                    // Example: for Unsigned16 AllowedBitDataItems returns 16, so 16 BitDataItems
                    // on the second item pass and 15 fail; for OctetString with Length 2 the count
                    // must be 16.
                    if (bits2.Count != AllowedBitDataItems(dataType1, length))
                    {
                        reason = path + ": First submodule has no BitDataItems, but the second one has BitDataItems and they do not cover the complete data type";
                        return false;
                    }
                }
                else if (bits1.Count != 0 && bits2.Count == 0)
                {
                    // Mirror of the previous case with the two items swapped; dataType1 serves for
                    // both since the types were found equal, and only the presence of UseAsBits is
                    // checked, not its value.
                    XmlAttribute useAsBits2 = xeDataItem2.GetAttributeNode("UseAsBits");
                    if (useAsBits2 == null)
                    {
                        reason = path + ": Second submodule has no BitDataItems and @UseAsBits not set, but the first one has BitDataItems";
                        return false;
                    }

                    if (bits1.Count != AllowedBitDataItems(dataType1, length))
                    {
                        reason = path + ": Second submodule has no BitDataItems, but the first one has BitDataItems and they do not cover the complete data type";
                        return false;
                    }
                }
                else if (bits1.Count != 0 && bits2.Count != 0)
                {
                    // Both sides have BitDataItems: the counts must match and each BitOffset of
                    // the first item must occur in the second, in any order. Example: offsets 0,
                    // 1, 2 against 2, 0, 1 are compatible.
                    if (bits1.Count != bits2.Count)
                    {
                        reason = path + ": Different number of BitDataItems";
                        return false;
                    }

                    foreach (XmlElement xeBit1 in bits1)
                    {
                        ushort bitOffset1 = XmlConvert.ToUInt16(xeBit1.GetAttribute("BitOffset"));
                        ushort bitOffset2 = 0;

                        foreach (XmlElement xeBit2 in bits2)
                        {
                            bitOffset2 = XmlConvert.ToUInt16(xeBit2.GetAttribute("BitOffset"));
                            if (bitOffset1 == bitOffset2)
                            {
                                break;
                            }
                        }

                        // The inner loop stops at the first equal offset; otherwise bitOffset2
                        // ends as the last offset examined, which differs from bitOffset1 and
                        // triggers this failure.
                        if (bitOffset1 != bitOffset2)
                        {
                            reason = path + "/BitDataItem[@BitOffset='" + bitOffset1 + "'] not found in second submodule";
                            return false;
                        }
                    }
                }

                reason = "";
                return true;
            }

            /// <summary>
            /// Compares the Input or Output list of two IOData elements; both IOData elements are
            /// dereferenced, so both submodules must have IOData.
            /// </summary>
            static private bool IsCompatibleIODataList(XmlElement xeIOData1, XmlElement xeIOData2, string direction, out string reason)
            {
                XmlElement xeIODataList1 = (XmlElement)xeIOData1.SelectSingleNode("gsddef:" + direction, s_Nsmgr);
                XmlElement xeIODataList2 = (XmlElement)xeIOData2.SelectSingleNode("gsddef:" + direction, s_Nsmgr);
                string path = "IOData/" + direction;

                if (xeIODataList1 == null && xeIODataList2 != null)
                {
                    // only a compatible addition
                    reason = "";
                    return true;
                }

                if (xeIODataList1 != null && xeIODataList2 == null)
                {
                    // treated as a compatible addition too
                    reason = "";
                    return true;
                }

                if (xeIODataList1 == null)
                {
                    reason = "";
                    return true;
                }

                // Note poss. default value: @Consistency = Item consistency
                XmlAttribute consistencyAttr1 = xeIODataList1.GetAttributeNode("Consistency");
                XmlAttribute consistencyAttr2 = xeIODataList2.GetAttributeNode("Consistency");
                // When Consistency is present on at least one side, a missing value counts as
                // "Item consistency", so absent versus "Item consistency" matches while absent
                // versus any other value differs.
                if (consistencyAttr1 != null || consistencyAttr2 != null)
                {
                    string consistency1 = "Item consistency";
                    string consistency2 = "Item consistency";

                    if (consistencyAttr1 != null)
                        consistency1 = consistencyAttr1.Value;
                    if (consistencyAttr2 != null)
                        consistency2 = consistencyAttr2.Value;

                    if (consistency1 != consistency2)
                    {
                        reason = path + "/@Consistency different";
                        return false;
                    }
                }

                // DataItems are compared by position, and only as far as the shorter list goes;
                // extra DataItems on either side are accepted. Example: 3 against 5 DataItems
                // compares positions 0 to 2 only.
                XmlNodeList dataItems1 = xeIODataList1.SelectNodes("gsddef:DataItem", s_Nsmgr);
                XmlNodeList dataItems2 = xeIODataList2.SelectNodes("gsddef:DataItem", s_Nsmgr);
                int count = dataItems1.Count;
                if (count > dataItems2.Count)
                    count = dataItems2.Count;
                for (int i = 0; i < count; i++)
                {
                    // The index in the path is zero-based, e.g. "IOData/Input/DataItem[0]".
                    string pathAndIndex = "/DataItem[";
                    if (!IsCompatibleDataItem((XmlElement)dataItems1.Item(i), (XmlElement)dataItems2.Item(i),
                        path + pathAndIndex + i + "]", out reason))
                        return false;
                }
                reason = "";
                return true;
            }

            // Compare IOData/@Consistency, element DataItems (order matters) (DataType (attribute), Length (attribute), number of BitDataItems,
            // BitDataItem single elements (match by BitOffset, arbitrary order))

            static private bool IsCompatibleIOData(XmlElement xeSubmodule1, XmlElement xeSubmodule2, out string reason)
            {
                // Input is compared before Output and the first failure returns; both IOData
                // lookups must find an element, because the list helper dereferences them.
                XmlElement xeIOData1 = (XmlElement)xeSubmodule1.SelectSingleNode("gsddef:IOData", s_Nsmgr);
                XmlElement xeIOData2 = (XmlElement)xeSubmodule2.SelectSingleNode("gsddef:IOData", s_Nsmgr);

                if (!IsCompatibleIODataList(xeIOData1, xeIOData2, "Input", out reason)) return false;
                if (!IsCompatibleIODataList(xeIOData1, xeIOData2, "Output", out reason)) return false;

                reason = "";
                return true;
            }

            // Compare IsochroneMode/T_DC_Base, T_DC_Min, T_DC_Max, T_IO_Base, T_IO_InputMin, T_IO_OutputMin, IsochroneModeRequired

            static private bool IsCompatibleIsochroneMode(XmlElement xeSubmodule1, XmlElement xeSubmodule2, out string reason)
            {
                // IsochroneMode present on one submodule only is a difference; when both have it,
                // the T_DC values are compared as mandatory 16-bit and the T_IO values as
                // mandatory 32-bit numbers.
                XmlElement xeIsochroneMode1 = (XmlElement)xeSubmodule1.SelectSingleNode("gsddef:IsochroneMode", s_Nsmgr);
                XmlElement xeIsochroneMode2 = (XmlElement)xeSubmodule2.SelectSingleNode("gsddef:IsochroneMode", s_Nsmgr);
                if (xeIsochroneMode1 == null && xeIsochroneMode2 != null)
                {
                    reason = "IsochroneMode missing on first Submodule";
                    return false;
                }
                if (xeIsochroneMode1 != null && xeIsochroneMode2 == null)
                {
                    reason = "IsochroneMode missing on second Submodule";
                    return false;
                }
                if (xeIsochroneMode1 == null)
                {
                    reason = "";
                    return true;
                }
                string path = "IsochroneMode";
                if (!IsMandatoryUInt16AttributeSame(xeIsochroneMode1, xeIsochroneMode2, path, "T_DC_Base", out reason))
                    return false;
                if (!IsMandatoryUInt16AttributeSame(xeIsochroneMode1, xeIsochroneMode2, path, "T_DC_Min", out reason))
                    return false;
                if (!IsMandatoryUInt16AttributeSame(xeIsochroneMode1, xeIsochroneMode2, path, "T_DC_Max", out reason))
                    return false;
                if (!IsMandatoryUInt32AttributeSame(xeIsochroneMode1, xeIsochroneMode2, path, "T_IO_Base", out reason))
                    return false;
                if (!IsMandatoryUInt32AttributeSame(xeIsochroneMode1, xeIsochroneMode2, path, "T_IO_InputMin", out reason))
                    return false;
                if (!IsMandatoryUInt32AttributeSame(xeIsochroneMode1, xeIsochroneMode2, path, "T_IO_OutputMin", out reason))
                    return false;
                // IsochroneModeRequired defaults to false when absent.
                if (!IsOptionalBoolAttributeWithDefaultValueSame(xeIsochroneMode1, xeIsochroneMode2, path, "IsochroneModeRequired", false, out reason))
                    return false;

                reason = "";
                return true;
            }

            // Compare SlotCluster/Count, FieldbusType

            static private bool IsCompatibleSlotCluster(XmlElement xeSubmodule1, XmlElement xeSubmodule2, out string reason)
            {
                // SlotCluster follows the same presence rule; when both have it, Count and
                // FieldbusType are mandatory and must be equal.
                XmlElement xeSlotCluster1 = (XmlElement)xeSubmodule1.SelectSingleNode("gsddef:SlotCluster", s_Nsmgr);
                XmlElement xeSlotCluster2 = (XmlElement)xeSubmodule2.SelectSingleNode("gsddef:SlotCluster", s_Nsmgr);

                if (xeSlotCluster1 == null && xeSlotCluster2 != null)
                {
                    reason = "SlotCluster missing on first Submodule";
                    return false;
                }
                if (xeSlotCluster1 != null && xeSlotCluster2 == null)
                {
                    reason = "SlotCluster missing on second Submodule";
                    return false;
                }
                if (xeSlotCluster1 == null)
                {
                    reason = "";
                    return true;
                }

                string path = "SlotCluster";
                if (!IsMandatoryUInt16AttributeSame(xeSlotCluster1, xeSlotCluster2, path, "Count", out reason))
                    return false;
                if (!IsMandatoryUInt16AttributeSame(xeSlotCluster1, xeSlotCluster2, path, "FieldbusType", out reason))
                    return false;

                reason = "";
                return true;
            }

            // Compare PROFIenergy element

            static private bool IsCompatibleProfIenergy(XmlElement xeSubmodule1, XmlElement xeSubmodule2, out string reason)
            {
                // For PROFIenergy only presence is compared; two PROFIenergy elements with
                // different content are still compatible.
                XmlElement xeProfIenergy1 = (XmlElement)xeSubmodule1.SelectSingleNode("gsddef:PROFIenergy", s_Nsmgr);
                XmlElement xeProfIenergy2 = (XmlElement)xeSubmodule2.SelectSingleNode("gsddef:PROFIenergy", s_Nsmgr);

                if (xeProfIenergy1 == null && xeProfIenergy2 != null)
                {
                    reason = "PROFIenergy missing on first Submodule";
                    return false;
                }
                if (xeProfIenergy1 != null && xeProfIenergy2 == null)
                {
                    reason = "PROFIenergy missing on second Submodule";
                    return false;
                }

                reason = "";
                return true;
            }

            // Compare RecordDataItem/TransferSequence, ChangeableWithBump, RecordDataBase attributes,

            static private bool IsCompatibleParameterRecordDataItem(XmlElement xeParameterRecordDataItem1, XmlElement xeParameterRecordDataItem2, string path, out string reason)
            {
                // TransferSequence has no default, so one-sided presence is a difference;
                // ChangeableWithBump defaults to false; then the record content is compared by
                // IsCompatibleRecordDataBase.
                if (!IsOptionalUInt16AttributeSame(xeParameterRecordDataItem1, xeParameterRecordDataItem2, path, "TransferSequence", out reason)) return false;
                if (!IsOptionalBoolAttributeWithDefaultValueSame(xeParameterRecordDataItem1, xeParameterRecordDataItem2, path, "ChangeableWithBump", false, out reason)) return false;
                if (!IsCompatibleRecordDataBase(xeParameterRecordDataItem1, xeParameterRecordDataItem2, path, out reason)) return false;

                reason = "";
                return true;
            }

            /// <summary>
            /// Compares one F-parameter child element named elem of two F_ParameterRecordDataItems.
            /// With addElement true, a missing element or attribute takes the defaults dval, aval,
            /// visible and changeable, so an omitted element equals one that spells out the
            /// defaults; with addElement false, the element must be on both sides or on neither.
            /// </summary>
            static private bool IsCompatibleFParameter(XmlElement xeFParameterRecordDataItem1, XmlElement xeFParameterRecordDataItem2, string path, string elem, bool addElement, string dval, string aval, bool visible, bool changeable, out string reason)
            {
                XmlElement x1 = (XmlElement)xeFParameterRecordDataItem1.SelectSingleNode("gsddef:" + elem, s_Nsmgr);
                XmlElement x2 = (XmlElement)xeFParameterRecordDataItem2.SelectSingleNode("gsddef:" + elem, s_Nsmgr);

                // Absent on both sides is compatible regardless of addElement.
                if (x1 == null && x2 == null)
                {
                    reason = "";
                    return true;
                }

                path = path + "/" + elem;

                // path is extended only now, so the early return above leaves it unchanged.
                if (!addElement && (x1 == null || x2 == null))
                {
                    reason = path + ": Present on one side only";
                    return false;
                }

                string dv1, av1, dv2, av2;
                bool v1, ch1, v2, ch2;
                // Each side's four values are built independently, falling back to the defaults
                // attribute by attribute. Example for F_SIL with defaults "SIL3", "SIL1 SIL2 SIL3
                // NoSIL", true, true: an element holding only DefaultValue="SIL3" equals a missing
                // element.
                if (x1 == null)
                {
                    dv1 = dval;
                    av1 = aval;
                    v1 = visible;
                    ch1 = changeable;
                }
                else
                {
                    XmlAttribute x = x1.GetAttributeNode("DefaultValue");
                    dv1 = (x == null) ? dval : x.Value;
                    XmlAttribute a = x1.GetAttributeNode("AllowedValues");
                    av1 = (a == null) ? aval : a.Value;
                    XmlAttribute v = x1.GetAttributeNode("Visible");
                    v1 = (v == null) ? visible : XmlConvert.ToBoolean(v.Value);
                    XmlAttribute c = x1.GetAttributeNode("Changeable");
                    ch1 = (c == null) ? changeable : XmlConvert.ToBoolean(c.Value);
                }
                if (x2 == null)
                {
                    dv2 = dval;
                    av2 = aval;
                    v2 = visible;
                    ch2 = changeable;
                }
                else
                {
                    XmlAttribute x = x2.GetAttributeNode("DefaultValue");
                    dv2 = (x == null) ? dval : x.Value;
                    XmlAttribute a = x2.GetAttributeNode("AllowedValues");
                    av2 = (a == null) ? aval : a.Value;
                    XmlAttribute v = x2.GetAttributeNode("Visible");
                    v2 = (v == null) ? visible : XmlConvert.ToBoolean(v.Value);
                    XmlAttribute c = x2.GetAttributeNode("Changeable");
                    ch2 = (c == null) ? changeable : XmlConvert.ToBoolean(c.Value);
                }

                // DefaultValue and AllowedValues are compared as raw strings, so the same set
                // written differently counts as different; Visible and Changeable are compared as
                // parsed booleans.
                if (dv1 != dv2)
                {
                    reason = path + "/@DefaultValue different";
                    return false;
                }
                if (av1 != av2)
                {
                    reason = path + "/@AllowedValues different";
                    return false;
                }
                if (v1 != v2)
                {
                    reason = path + "/@Visible different";
                    return false;
                }
                if (ch1 != ch2)
                {
                    reason = path + "/@Changeable different";
                    return false;
                }
                reason = "";
                return true;
            }

            // Compare F_ParameterRecordDataItem/Index, TransferSequence,
            // F_Check_iPar, F_SIL, F_CRC_Length, F_Block_ID, F_Par_Version, F_Source_Add, F_Dest_Add, F_WD_Time, F_Par_CRC, F_iPar_CRC

            static private bool IsCompatibleFParameterRecordDataItem(XmlElement xeFParameterRecordDataItem1, XmlElement xeFParameterRecordDataItem2, string path, out string reason)
            {
                // Index is mandatory on both items and must be equal; the F-parameters are then
                // compared one by one with their default values.
                if (!IsMandatoryUInt16AttributeSame(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "Index", out reason)) return false;
                if (!IsOptionalUInt16AttributeSame(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "TransferSequence", out reason)) return false;
                if (!IsCompatibleFParameter(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "F_Check_iPar", true, "NoCheck", "Check NoCheck", false, false, out reason)) return false;
                if (!IsCompatibleFParameter(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "F_SIL", true, "SIL3", "SIL1 SIL2 SIL3 NoSIL", true, true, out reason)) return false;
                if (!IsCompatibleFParameter(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "F_CRC_Length", true, "3-Byte-CRC", "3-Byte-CRC", false, false, out reason)) return false;
                if (!IsCompatibleFParameter(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "F_Block_ID", true, "0", "0..7", true, false, out reason)) return false;
                if (!IsCompatibleFParameter(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "F_Par_Version", true, "1", "1", true, false, out reason)) return false;
                if (!IsCompatibleFParameter(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "F_Source_Add", true, "1", "1..65534", true, true, out reason)) return false;
                if (!IsCompatibleFParameter(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "F_Dest_Add", true, "1", "1..65534", true, true, out reason)) return false;
                if (!IsCompatibleFParameter(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "F_WD_Time", true, "150", "1..65535", true, true, out reason)) return false;
                if (!IsCompatibleFParameter(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "F_Par_CRC", true, "53356", "0..65535", true, true, out reason)) return false;
                // F_iPar_CRC passes false for addElement, so it must appear on both items or on
                // neither; for the other parameters an omitted element equals one holding the
                // defaults.
                if (!IsCompatibleFParameter(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2, path, "F_iPar_CRC", false, "0", "0..4294967295", true, true, out reason)) return false;

                reason = "";
                return true;
            }

            // Compare RecordDataList/F_ParameterRecordDataItem...
            // Compare RecordDataList/ParameterRecordDataItem (match by index, arbitrary order), ...

            static private bool IsCompatibleRecordDataList(XmlElement xeSubmodule1, XmlElement xeSubmodule2, out string reason)
            {
                // RecordDataList present on one submodule only is a difference; absent on both
                // ends the comparison as compatible.
                XmlElement xeRecordDataList1 = (XmlElement)xeSubmodule1.SelectSingleNode("gsddef:RecordDataList", s_Nsmgr);
                XmlElement xeRecordDataList2 = (XmlElement)xeSubmodule2.SelectSingleNode("gsddef:RecordDataList", s_Nsmgr);
                if (xeRecordDataList1 == null && xeRecordDataList2 != null)
                {
                    reason = "RecordDataList missing on first Submodule";
                    return false;
                }
                if (xeRecordDataList1 != null && xeRecordDataList2 == null)
                {
                    reason = "RecordDataList missing on second Submodule";
                    return false;
                }
                if (xeRecordDataList1 == null)
                {
                    reason = "";
                    return true;
                }

                string path = "RecordDataList";
                // SelectSingleNode takes only the first F_ParameterRecordDataItem of each list; it
                // must be on both sides or on neither.
                XmlElement xeFParameterRecordDataItem1 = (XmlElement)xeRecordDataList1.SelectSingleNode("gsddef:F_ParameterRecordDataItem", s_Nsmgr);
                XmlElement xeFParameterRecordDataItem2 = (XmlElement)xeRecordDataList2.SelectSingleNode("gsddef:F_ParameterRecordDataItem", s_Nsmgr);
                if (xeFParameterRecordDataItem1 == null && xeFParameterRecordDataItem2 != null)
                {
                    reason = path + ": F_ParameterRecordDataItem missing on first Submodule";
                    return false;
                }
                if (xeFParameterRecordDataItem1 != null && xeFParameterRecordDataItem2 == null)
                {
                    reason = path + ": F_ParameterRecordDataItem missing on second Submodule";
                    return false;
                }

                if (xeFParameterRecordDataItem1 != null)
                {
                    string pathAndIndex = "/F_ParameterRecordDataItem";
                    if (!IsCompatibleFParameterRecordDataItem(xeFParameterRecordDataItem1, xeFParameterRecordDataItem2,
                        path + pathAndIndex, out reason)) return false;
                }

                // The ParameterRecordDataItem counts must be equal; each item of the first list is
                // then matched to the item of the second with the same Index, in any order.
                // Example: Index 1, 2 against Index 2, 1 pairs 1 with 1 and 2 with 2.
                XmlNodeList paramRecordDataItems1 = xeRecordDataList1.SelectNodes("gsddef:ParameterRecordDataItem", s_Nsmgr);
                XmlNodeList paramRecordDataItems2 = xeRecordDataList2.SelectNodes("gsddef:ParameterRecordDataItem", s_Nsmgr);
                if (paramRecordDataItems1.Count != paramRecordDataItems2.Count)
                {
                    reason = path + ": Different number of ParameterRecordDataItems";
                    return false;
                }

                foreach (XmlElement xeParamRecordDataItem1 in paramRecordDataItems1)
                {
                    // Index is mandatory; an absent one cannot be parsed and throws.
                    ushort index1 = XmlConvert.ToUInt16(xeParamRecordDataItem1.GetAttribute("Index"));
                    ushort index2 = 0;
                    string p1 = "/ParameterRecordDataItem[@Index='";
                    string dataTypeAndPath = path + p1 + index1 + "']";

                    foreach (XmlElement xeParamRecordDataItem2 in paramRecordDataItems2)
                    {
                        index2 = XmlConvert.ToUInt16(xeParamRecordDataItem2.GetAttribute("Index"));
                        if (index1 == index2)
                        {
                            if (!IsCompatibleParameterRecordDataItem(xeParamRecordDataItem1, xeParamRecordDataItem2, dataTypeAndPath, out reason)) return false;
                            break;
                        }
                    }

                    // The inner loop breaks on a match; otherwise index2 ends as the last Index
                    // examined, so an unequal pair here means no item of the second list has this
                    // Index.
                    if (index1 != index2)
                    {
                        reason = dataTypeAndPath + ": ParameterRecordDataItem with this Index not found in second submodule";
                        return false;
                    }
                }

                reason = "";
                return true;
            }

            // InterfaceSubmoduleItem compatibility
            // Compare RecordDataList

            static private bool IsCompatibleInterfaceSubmoduleItem(XmlElement xeSubmodule1, XmlElement xeSubmodule2, out string reason)
            {
                // Interface submodules are compared only through their RecordDataList.
                if (!IsCompatibleRecordDataList(xeSubmodule1, xeSubmodule2, out reason)) return false;

                // Note that API is not compared

                reason = "";
                return true;
            }

            // PortSubmoduleItem compatibility
            // Compare RecordDataList

            static private bool IsCompatiblePortSubmoduleItem(XmlElement xeSubmodule1, XmlElement xeSubmodule2, out string reason)
            {
                // Port submodules, like interface submodules, compare only their RecordDataList.
                if (!IsCompatibleRecordDataList(xeSubmodule1, xeSubmodule2, out reason)) return false;

                reason = "";
                return true;
            }

            // SubmoduleItem compatibility
            // Compare IOData (order matters) (DataType (attribute), Length (attribute),
            // number of BitDataItems, BitDataItem single elements (match by BitOffset, arbitrary order))
            // Compare RecordDataList, IsochroneMode, SlotCluster and PROFIenergy (existence of these too)

            static private bool IsCompatibleSubmoduleItem(XmlElement xeSubmodule1, XmlElement xeSubmodule2, out string reason)
            {
                // Order of checks: IOData, RecordDataList, IsochroneMode, SlotCluster,
                // PROFIenergy; the first failure returns its reason.
                if (!IsCompatibleIOData(xeSubmodule1, xeSubmodule2, out reason)) return false;
                if (!IsCompatibleRecordDataList(xeSubmodule1, xeSubmodule2, out reason)) return false;
                if (!IsCompatibleIsochroneMode(xeSubmodule1, xeSubmodule2, out reason)) return false;
                if (!IsCompatibleSlotCluster(xeSubmodule1, xeSubmodule2, out reason)) return false;
                if (!IsCompatibleProfIenergy(xeSubmodule1, xeSubmodule2, out reason)) return false;

                reason = "";
                return true;
            }

            /// <summary>
            /// After the name mapping below, the element names must match exactly, so an interface
            /// submodule never matches a port submodule. A name other than the three handled ones
            /// throws ArgumentException, which propagates out of AllItemGroups.Add and Check.
            /// </summary>
            public override bool IsCompatibleWith(ItemT item, out string reason)
            {
                XmlElement thisSubmodule = this.X;
                XmlElement otherSubmodule = item.X;

                string localName1;
                if (thisSubmodule.LocalName.Equals("VirtualSubmoduleItem"))
                {
                    localName1 = "SubmoduleItem"; // VirtualSubmoduleItems of a Module are compared as all other SubmoduleItems
                }
                else
                {
                    localName1 = thisSubmodule.LocalName;
                }

                string localName2;
                if (otherSubmodule.LocalName.Equals("VirtualSubmoduleItem"))
                {
                    localName2 = "SubmoduleItem"; // VirtualSubmoduleItems of a Module are compared as all other SubmoduleItems
                }
                else
                {
                    localName2 = otherSubmodule.LocalName;
                }

                if (localName1 != localName2)
                {
                    reason = "Different submodule type";
                    return false;
                }

                switch (localName1)
                {
                case "InterfaceSubmoduleItem": return IsCompatibleInterfaceSubmoduleItem(thisSubmodule, otherSubmodule, out reason);
                case "PortSubmoduleItem": return IsCompatiblePortSubmoduleItem(thisSubmodule, otherSubmodule, out reason);
                case "SubmoduleItem": return IsCompatibleSubmoduleItem(thisSubmodule, otherSubmodule, out reason);
                default: throw new ArgumentException("Unknown submodule type");
                }
            }

            /// <summary>
            /// Builds the identifying attribute text for reports: the ID if present, otherwise the
            /// SubslotNumber, otherwise a fixed SubslotNumber text.
            /// </summary>
            private string GetID()
            {
                XmlAttribute attrID = X.GetAttributeNode("ID");
                if (attrID != null)
                    return "ID='" + attrID.Value + "'";

                XmlAttribute attrSlotNr = X.GetAttributeNode("SubslotNumber");
                if (attrSlotNr != null)
                    return "SubslotNumber='" + attrSlotNr.Value + "'";

                return "SubslotNumber=32768";
            }

            private string GetXPath()
            {
                XmlElement parent = (XmlElement)X.ParentNode;
                string xpath = "../";
                // Any other parent is a list inside a module or DAP element, so the grandparent is
                // that module and its parent the module list.
                if (parent.LocalName != "SubmoduleList")
                {
                    XmlElement xeModule = (XmlElement)parent.ParentNode;
                    XmlElement xeModuleList = (XmlElement)xeModule.ParentNode;
                    xpath += xeModuleList.LocalName + "/" + xeModule.LocalName + "[@ID='" + xeModule.GetAttribute("ID") + "']/";
                }

                xpath += parent.LocalName + "/" + X.LocalName;
                return xpath;
            }

            /// <summary>
            /// Pairs every module of this submodule with every module of the other, skipping pairs
            /// from different module groups. If one module holds both submodules they are compared
            /// directly; otherwise a DAP pair from one DAP group is needed. The first qualifying
            /// pair decides: compatible returns false without a report, incompatible announces one
            /// warning and returns true; no qualifying pair returns false.
            /// </summary>
            public override bool HasConflictWith(ItemT item, ReportStore store)
            {
                foreach (var a in this.Modules)
                {
                    foreach (var b in ((SubmoduleT)item).Modules)
                    {
                        // Incompatible submodules with the same ident number only conflict
                        // if they can be plugged into modules of the same group
                        if (a.ModuleGroup != b.ModuleGroup)
                            continue;

                        // A single module (the same object) holding both submodules is already a
                        // place where they meet, so no DAP pair is needed.
                        if (a == b)
                        {
                            string reason;
                            bool same = IsCompatibleWith((SubmoduleT)item, out reason);
                            if (same) return false;

                            // prep'ing it for the report
                            string id1 = GetID();
                            string id2 = ((SubmoduleT)item).GetID();

                            string xpath = GetXPath() + "[@" + id1 + "]";

                            // Replace drops "Item" from the element names, so a PortSubmoduleItem
                            // appears as "PortSubmodule" in the text.
                            string topic = "The " + X.LocalName.Replace("Item", "") + " " + id1 +
                                " and the " + item.X.LocalName.Replace("Item", "") + " " + id2 +
                                " are incompatible and thus need different SubmoduleIdentNumbers." + Environment.NewLine;

                            string moduleId = "ID='" + a.X.GetAttribute("ID") + "'";
                            topic += "The conflict arises e.g. when both Submodules are plugged in the " + (a.IsDap ? "DAP" : "Module") + " " + moduleId + "." + Environment.NewLine;

                            topic += "Reason: " + reason;

                            store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, 0, 0, topic, xpath, ReportCategories.General, "0x00010015");

                            return true;
                        }

                        // two modules or a module with a DAP
                        foreach (var da in a.Daps)
                        {
                            // Distinct modules of one group: the submodules clash only if the two
                            // modules' DAPs share a DAP group, e.g. two ModuleItems each used with
                            // a DAP from the same group.
                            foreach (var db in b.Daps)
                            {
                                if (da.DapGroup != db.DapGroup)
                                    continue;

                                string reason;
                                bool same = IsCompatibleWith((SubmoduleT)item, out reason);
                                if (same) return false;

                                // prep'ing it for the report
                                string id1 = GetID();
                                string id2 = ((SubmoduleT)item).GetID();

                                string xpath = GetXPath() + "[@" + id1 + "]";

                                string moduleId = "ID='" + a.X.GetAttribute("ID") + "'";
                                string moduleId2 = "ID='" + b.X.GetAttribute("ID") + "'";

                                string topic = "The " + X.LocalName.Replace("Item", "") + " " + id1 +
                                    " and the " + item.X.LocalName.Replace("Item", "") + " " + id2 +
                                    " are incompatible and thus need different SubmoduleIdentNumbers." + Environment.NewLine;

                                string dapId1 = "ID='" + da.X.GetAttribute("ID") + "'";
                                string dapId2 = "ID='" + db.X.GetAttribute("ID") + "'";

                                // Example wording for modules M1 and M2 used with different DAPs
                                // D1 and D2: "plugged in the Module ID='M1' which is plugged with
                                // the DAP ID='D1' and the second Submodule is plugged in the
                                // Module ID='M2' which is plugged with the DAP ID='D2'"; a shared
                                // DAP is named once in a closing clause.
                                topic +=
                                    "The conflict arises e.g. when the first Submodule is plugged in the " + (a.IsDap ? "DAP" : "Module") + " " + moduleId;
                                if (!a.IsDap && da != db)
                                {
                                    topic += " which is plugged with the DAP " + dapId1;
                                }

                                topic +=
                                    " and the second Submodule is plugged in the " + (b.IsDap ? "DAP" : "Module") + " " + moduleId2;
                                if (!b.IsDap && da != db)
                                {
                                    topic += " which is plugged with the DAP " + dapId2;
                                }

                                if (da == db)
                                {
                                    topic += " which are both plugged with the DAP " + dapId1;
                                }
                                topic += "." + Environment.NewLine;

                                topic += "Reason: " + reason;

                                store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, 0, 0, topic, xpath, ReportCategories.General, "0x00010015");

                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Collects items of one kind and sorts them into compatibility groups per ident number;
        /// Check adds all items first and calls EvaluateGroups only afterwards.
        /// </summary>
        private class AllItemGroups<T> where T : ItemT
        {
            /// <summary>
            /// Maps each ident number to its list of groups; SortedList makes EvaluateGroups visit
            /// ident numbers in ascending order.
            /// </summary>
            SortedList<uint, List<List<T>>> m_Sl;

            public AllItemGroups()
            {
                m_Sl = new SortedList<uint, List<List<T>>>();
            }

            /// <summary>
            /// Puts item into the first group of its ident number in which IsCompatibleWith accepts
            /// every member, or into a new group, and returns that group's list, which Check stores
            /// as the item's group. Example: A, B, C of one ident number, B incompatible with A, C
            /// compatible with A: A and C share group 0, B gets group 1, even if C is also
            /// compatible with B. The order of Add calls thus shapes the groups.
            /// </summary>
            public List<T> Add(T item)
            {
                List<List<T>> groups;
                bool exists = m_Sl.TryGetValue(item.IdentNumber, out groups);
                if (!exists)
                {
                    groups = new List<List<T>>();
                    m_Sl.Add(item.IdentNumber, groups);
                }

                List<T> matchingGroup = null;

                // matchingGroup is set before the members are checked and reset to null on the
                // first member that rejects the item; a non-null value after the inner loop means
                // a fit.
                foreach (var group in groups)
                {
                    matchingGroup = group;

                    foreach (var anotherItem in group)
                    {
                        string reason;
                        // Compatibility is asked from the new item's side, with each existing
                        // member as the argument.
                        if (!item.IsCompatibleWith(anotherItem, out reason))
                        {
                            matchingGroup = null;
                            break;
                        }
                    }

                    if (matchingGroup != null)
                    {
                        break;
                    }
                }

                if (matchingGroup == null)
                {
                    matchingGroup = new List<T>();
                    groups.Add(matchingGroup);
                }

                matchingGroup.Add(item);

                return matchingGroup;
            }

            /// <summary>
            /// For every ident number with more than one group, each unordered pair of groups is
            /// scanned item by item until HasConflictWith returns true, so each pair of groups
            /// yields at most one warning. Example: three groups give the pairs (0,1), (0,2) and
            /// (1,2), hence up to three warnings.
            /// </summary>
            public void EvaluateGroups(ReportStore store)
            {
                foreach (var kv in m_Sl)
                {
                    List<List<T>> groups = kv.Value;

                    // A second group is created only when the first group rejects an item, so a
                    // single group means every item of this ident number was accepted together.
                    if (groups.Count == 1)
                    {
                        // Everything is o.k.
                        continue;
                    }

                    for (int i = 0; i < groups.Count - 1; i++)
                    {
                        for (int j = i + 1; j < groups.Count; j++)
                        {
                            bool hasConflict = false;

                            foreach (var item in groups[i])
                            {
                                foreach (var anotherItem in groups[j])
                                {
                                    // HasConflictWith may still find the two items compatible or
                                    // unable to meet, in which case the scan goes on with the next
                                    // item pair.
                                    hasConflict = item.HasConflictWith(anotherItem, store);
                                    if (hasConflict)
                                        break;
                                }

                                if (hasConflict)
                                    break;
                            }
                        }
                    }
                }
            }
        }

        #region ValueList helpers

        /// <summary>
        /// Inclusive numeric range from a value list; a single value has From equal to To.
        /// </summary>
        public struct ValueRangeT : IEquatable<ValueRangeT>
        {
            public uint From;
            public uint To;

            public bool Equals(ValueRangeT other)
            {
                bool e = other.From == From && other.To == To;
                return e;
            }
        }

        /// <summary>
        /// Orders ranges by From, then by To; IsValueListSame also uses it to test equality through
        /// a zero result.
        /// </summary>
        public class ValueRangeComparer : IComparer<ValueRangeT>
        {
            public int Compare(ValueRangeT x, ValueRangeT y)
            {
                if (x.From < y.From)
                    return -1;
                if (x.From > y.From)
                    return 1;

                if (x.To < y.To)
                    return -1;
                if (x.To > y.To)
                    return 1;

                return 0;
            }
        }

        /// <summary>
        /// One Ref element of a record: its position (ByteOffset, and BitOffset defaulting to 0),
        /// its size as Length in bytes or BitLength in bits, and the element itself for later
        /// attribute reads.
        /// </summary>
        private struct RefT : IEquatable<RefT>
        {
            public uint ByteOffset;
            public int BitOffset;
            public ushort Length;
            public int BitLength;
            public XmlElement XeRef;

            public bool Equals(RefT other)
            {
                if (other.ByteOffset == this.ByteOffset &&
                    other.BitOffset == this.BitOffset &&
                    other.Length == this.Length &&
                    other.BitLength == this.BitLength &&
                    other.XeRef == this.XeRef)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Outcome of comparing record data: Same, ModeSwitch (a difference that still counts as
        /// compatible) or Different, which alone makes the record comparison fail.
        /// </summary>
        private enum CompareResult
        {
            Same,
            ModeSwitch,
            Different
        }

        /// <summary>
        /// Sort order for Refs, by ByteOffset then BitOffset; refs.Sort uses this two-argument
        /// overload as its comparison, while the four-argument overload below compares Ref
        /// contents.
        /// </summary>
        static private int CompareRef(RefT r1, RefT r2)
        {
            if (r1.ByteOffset < r2.ByteOffset)
                return -1;
            if (r1.ByteOffset > r2.ByteOffset)
                return 1;
            if (r1.BitOffset < r2.BitOffset)
                return -1;
            if (r1.BitOffset > r2.BitOffset)
                return 1;
            return 0;
        }

        /// <summary>
        /// Reads all Ref children of a record element into RefT values and returns them sorted by
        /// position, so two records can be compared Ref by Ref in offset order. A DataType not
        /// listed below throws ArgumentException.
        /// </summary>
        static private List<RefT> GetRefs(XmlElement xeParameterRecordDataItem)
        {
            var refs = new List<RefT>();
            XmlNodeList xn = xeParameterRecordDataItem.SelectNodes("gsddef:Ref", s_Nsmgr);
            foreach (XmlElement xeRef in xn)
            {
                RefT r = new RefT();

                r.XeRef = xeRef;
                r.ByteOffset = XmlConvert.ToUInt32(xeRef.GetAttribute("ByteOffset"));

                XmlAttribute bitOffsetAttr = xeRef.GetAttributeNode("BitOffset");
                if (bitOffsetAttr == null)
                {
                    r.BitOffset = 0;
                }
                else
                {
                    r.BitOffset = XmlConvert.ToInt32(bitOffsetAttr.Value);
                }

                // Bit and BitArea set only BitLength; every other data type sets only Length.
                r.BitLength = 0;
                r.Length = 0;
                switch (xeRef.GetAttribute("DataType"))
                {
                    case "Bit":
                        r.BitLength = 1;
                        break;
                    // A BitArea without BitLength counts as 1 bit, the same size as a Bit.
                    case "BitArea":
                        XmlAttribute bitLengthAttr = xeRef.GetAttributeNode("BitLength");
                        if (bitLengthAttr == null)
                        {
                            r.BitLength = 1;
                        }
                        else
                        {
                            r.BitLength = XmlConvert.ToInt32(bitLengthAttr.Value);
                        }
                        break;
                    case "Integer8":
                        r.Length = 1;
                        break;
                    case "Integer16":
                        r.Length = 2;
                        break;
                    case "Integer32":
                        r.Length = 4;
                        break;
                    case "Integer64":
                        r.Length = 8;
                        break;
                    case "Unsigned8":
                        r.Length = 1;
                        break;
                    case "Unsigned16":
                        r.Length = 2;
                        break;
                    case "Unsigned32":
                        r.Length = 4;
                        break;
                    case "Unsigned64":
                        r.Length = 8;
                        break;
                    case "Float32":
                        r.Length = 4;
                        break;
                    case "Float64":
                        r.Length = 8;
                        break;
                    case "Date":
                        r.Length = 7;
                        break;
                    case "TimeOfDay with date indication":
                        r.Length = 6;
                        break;
                    case "TimeOfDay without date indication":
                        r.Length = 4;
                        break;
                    case "TimeDifference with date indication":
                        r.Length = 6;
                        break;
                    case "TimeDifference without date indication":
                        r.Length = 4;
                        break;
                    case "NetworkTime":
                        r.Length = 8;
                        break;
                    case "NetworkTimeDifference":
                        r.Length = 8;
                        break;
                    // String types take their size from Length, which must then be present; an
                    // absent one cannot be parsed and throws.
                    case "VisibleString":
                    case "OctetString":
                        r.Length = XmlConvert.ToUInt16(xeRef.GetAttribute("Length"));
                        break;
                    case "Unsigned8+Unsigned8":
                        r.Length = 2;
                        break;
                    case "Float32+Unsigned8":
                        r.Length = 5;
                        break;
                    case "Float32+Status8":
                        r.Length = 5;
                        break;
                    case "F_MessageTrailer4Byte":
                        r.Length = 4;
                        break;
                    case "F_MessageTrailer5Byte":
                        r.Length = 5;
                        break;
                    default:
                        throw new System.ArgumentException("Unexpected datatype found in ParameterRecord.", "xeParameterRecordDataItem");
                }
                refs.Add(r);
            }
            // Sorting lets the record comparison pair Refs by position in offset order, whatever
            // their order in the XML.
            refs.Sort(CompareRef);

            return refs;
        }

        /// <summary>
        /// Builds the constant image of a record: a zeroed buffer of the record's Length, filled
        /// from the Const elements, with every bit a Ref covers cleared again. Two records whose
        /// images agree differ only in their variable parts.
        /// </summary>
        static private byte[] GetConsts(XmlElement xeParameterRecordDataItem, ushort length, List<RefT> refs)
        {
            byte[] r = new byte[length];
            XmlNodeList xn = xeParameterRecordDataItem.SelectNodes("gsddef:Const", s_Nsmgr);

            // Const elements are applied in document order, so where two overlap the later one
            // wins.
            foreach (XmlElement xeConst in xn)
            {
                uint byteOffset;
                XmlAttribute byteOffsetAttr = xeConst.GetAttributeNode("ByteOffset");
                // ByteOffset defaults to 0 when absent.
                byteOffset = (byteOffsetAttr == null) ? 0 : XmlConvert.ToUInt32(byteOffsetAttr.Value);
                string data = xeConst.GetAttribute("Data");
                // Data is a comma-separated list of bytes, each with a two-character prefix that
                // Substring(2) drops before hex parsing; the bytes go to consecutive offsets.
                // Example: ByteOffset="2" Data="0x01,0xFF" writes 1 to r[2] and 255 to r[3].
                // Writing past the record length throws IndexOutOfRangeException.
                string[] bytes = data.Split(new char[] { ',' });
                foreach (string b in bytes)
                {
                    r[byteOffset++] = byte.Parse(b.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                }
            }

            // Bits covered by a Ref element are variable and are therefore
            // cleared, so that only the constant parts of the record remain.
            foreach (RefT r2 in refs)
            {
                // A byte-sized Ref clears its whole byte range; example: an Unsigned16 at
                // ByteOffset 4 clears r[4] and r[5].
                if (r2.Length != 0)
                {
                    for (uint i = r2.ByteOffset; i < r2.ByteOffset + r2.Length; i++)
                    {
                        r[i] = 0;
                    }
                }
                else
                {
                    // A bit Ref clears only its bits in the byte at ByteOffset: the table entry
                    // for BitLength, shifted left by BitOffset, forms the mask. BitLength must lie
                    // between 1 and 8 for the table index.
                    byte b = r[r2.ByteOffset];

                    byte mask = (byte)(new byte[] { 1, 3, 7, 15, 31, 63, 127, 255 }[r2.BitLength - 1] << r2.BitOffset);

                    r[r2.ByteOffset] = (byte)(b & ~mask);
                }
            }

            return r;
        }

        /// <summary>
        /// Compares two Refs at the same position in the two sorted lists. Differences in offset,
        /// data type, size or Changeable give Different; a differing DefaultValue gives ModeSwitch
        /// when both Refs are not changeable, or when each DefaultValue equals its own
        /// AllowedValues, and Different otherwise.
        /// </summary>
        static private CompareResult CompareRef(RefT r1, RefT r2, string path, out string reason)
        {
            // The return type is tri-state: Same, ModeSwitch or Different.
            // A 'ModeSwitch' helps that we later detect that the submodules are compatible (no report),
            // where otherwise it would be reported as incompatible.

            if (r1.ByteOffset != r2.ByteOffset || r1.BitOffset != r2.BitOffset)
            {
                // Pairing is by list position, so Refs at different offsets fail at once, before
                // the data types are looked at.
                reason = path + string.Format(CultureInfo.InvariantCulture, "/Ref different offset: @ByteOffset {0} versus {1}, @BitOffset {2} versus {3}",
                r1.ByteOffset, r2.ByteOffset,
                r1.BitOffset, r2.BitOffset);
                return CompareResult.Different;
            }

            // Example path:
            // "RecordDataList/ParameterRecordDataItem[@Index='1']/Ref[@ByteOffset=2,@BitOffset=3]";
            // a BitOffset of 0 is left out.
            path = path + "/Ref[@ByteOffset=" + r1.ByteOffset;
            if (r1.BitOffset != 0)
                path = path + ",@BitOffset=" + r1.BitOffset;
            path = path + "]";

            string dataType1 = r1.XeRef.GetAttribute("DataType");
            string dataType2 = r2.XeRef.GetAttribute("DataType");

            if (dataType1 != dataType2)
            {
                // Bit and a BitArea of only 1 bit are compatible

                if (dataType1 == "Bit" && dataType2 == "BitArea" && r2.BitLength == 1)
                {
                    // ok
                }
                else if (dataType2 == "Bit" && dataType1 == "BitArea" && r1.BitLength == 1)
                {
                    // ok
                }
                else
                {
                    reason = path + string.Format(CultureInfo.InvariantCulture, ": Different data type: {0} versus {1}", dataType1, dataType2);
                    return CompareResult.Different;
                }
            }

            // ok this is also true for the case of Bit <-> BitArea,1 above
            if (r1.Length != r2.Length ||
            r1.BitLength != r2.BitLength)
            {
                reason = path + string.Format(CultureInfo.InvariantCulture, ": Different length: @Length {0} versus {1}, @BitLength {2} versus {3}",
                r1.Length, r2.Length,
                r1.BitLength, r2.BitLength);
                return CompareResult.Different;
            }

            // Changeable defaults to true when absent; both sides must agree.
            bool changeable1 = true;
            XmlAttribute changeableAttr1 = r1.XeRef.GetAttributeNode("Changeable");
            if (changeableAttr1 != null)
            {
                changeable1 = XmlConvert.ToBoolean(changeableAttr1.Value);
            }

            bool changeable2 = true;
            XmlAttribute changeableAttr2 = r2.XeRef.GetAttributeNode("Changeable");
            if (changeableAttr2 != null)
            {
                changeable2 = XmlConvert.ToBoolean(changeableAttr2.Value);
            }

            if (changeable1 != changeable2)
            {
                reason = path + "/@Changeable different";
                return CompareResult.Different;
            }

            // DefaultValue is compared as raw text, an absent one reading as an empty string. By
            // this point changeable1 equals changeable2, so testing changeable1 alone covers both
            // sides.
            string defValue1 = r1.XeRef.GetAttribute("DefaultValue");
            string defValue2 = r2.XeRef.GetAttribute("DefaultValue");

            if (defValue1 != defValue2)
            {
                // If the attribute "Changeable" is false on both sides
                // you can ignore the values of "DefaultValue" and can consider the submodules compatible

                if (!changeable1)
                {
                    // This is the mode switch found
                    reason = "";
                    return CompareResult.ModeSwitch;
                }

                // If the attribute "Changeable" is true and the "DefaultValue" equals the AllowedValues on both sides
                // you can ignore the values of "DefaultValue" and can consider the submodules compatible

                XmlAttribute a1 = r1.XeRef.GetAttributeNode("AllowedValues");
                // Example: both Refs changeable, DefaultValue="3" AllowedValues="3" against
                // DefaultValue="5" AllowedValues="5" is a ModeSwitch; with AllowedValues="0..7" on
                // both sides the same defaults are Different.
                XmlAttribute a2 = r2.XeRef.GetAttributeNode("AllowedValues");
                if (a1 != null && defValue1 == a1.Value &&
                    a2 != null && defValue2 == a2.Value)
                {
                    // This is the mode switch found
                    reason = "";
                    return CompareResult.ModeSwitch;
                }

                reason = path + string.Format(CultureInfo.InvariantCulture, "/@DefaultValue different: {0} versus {1}", defValue1, defValue2);
                return CompareResult.Different;
            }

            reason = ""; // no difference
            return CompareResult.Same;
        }
        #endregion

        // Compare RecordDataBase/Ref[@DataType][@Changeable][@DefaultValue], Ref/@Length, Ref/@ByteOffset + Ref/@BitOffset as composite key,
        // Const/@Data, Length

        static private bool IsCompatibleRecordDataBase(XmlElement xeRecordData1, XmlElement xeRecordData2, string path, out string reason)
        {
            // Returns false only for a Different result; a ModeSwitch returns true with an empty
            // reason, so records may differ in constant bytes and still count as compatible.
            reason = "";

            // the idea is to compute the real content of the record data by:
            // - allocating a buffer of length
            // - filling it with the constant values of the Const elements
            // - for each Ref element range, clearing the changeable bits
            // - then comparing, if the constant value parts are the same in both buffers
            // - also iterating over each Ref element comparing possible differences

            ushort length1 = XmlConvert.ToUInt16(xeRecordData1.GetAttribute("Length"));
            // Length is mandatory on both records; an absent one cannot be parsed and throws. The
            // lengths may differ: only the shared leading bytes are compared, and a length
            // difference is weighed only at the end.
            ushort length2 = XmlConvert.ToUInt16(xeRecordData2.GetAttribute("Length"));

            // step 1: read Ref elements
            List<RefT> refs1 = GetRefs(xeRecordData1);
            List<RefT> refs2 = GetRefs(xeRecordData2);

            // step 2: read Const elements
            byte[] ar1 = GetConsts(xeRecordData1, length1, refs1);
            byte[] ar2 = GetConsts(xeRecordData2, length2, refs2);

            // constByteOffset becomes the first position within the shorter length where the
            // constant images differ, or stays -1 if there is none.
            int minLength = length1;
            if (length1 > length2)
                minLength = length2;

            int constByteOffset = -1;
            for (int j = 0; j < minLength; j++)
            {
                if (ar1[j] != ar2[j])
                {
                    constByteOffset = j;
                    break;
                }
            }

            CompareResult result = CompareResult.Same;

            // Refs are compared pairwise in offset order over the shorter list; the loop stops at
            // the first pair that is not Same.
            int n = refs1.Count;
            if (n > refs2.Count)
                n = refs2.Count;

            for (int i = 0; i < n; i++)
            {
                if (constByteOffset >= 0)
                {
                    // A constant difference before the lower ByteOffset of the current pair ends
                    // the comparison as ModeSwitch before this pair is compared, so this and later
                    // Refs are not examined. Example: constants 1 and 2 at byte 0, each record
                    // with one Unsigned8 Ref at byte 1: constByteOffset 0 is below 1, giving
                    // ModeSwitch, and the records are compatible.
                    uint refsByteOffset = refs1[i].ByteOffset;
                    if (refsByteOffset > refs2[i].ByteOffset)
                        refsByteOffset = refs2[i].ByteOffset;

                    if (constByteOffset < refsByteOffset)
                    {
                        // Const elements are different prior to the byte of this Ref

                        result = CompareResult.ModeSwitch;
                        break; // compare is done
                    }
                }

                // On Same the loop continues; ModeSwitch or Different from CompareRef ends it and
                // keeps its reason.
                result = CompareRef(refs1[i], refs2[i], path, out reason);
                if (result != CompareResult.Same)
                {
                    break;
                }

            }

            // n indexes the first unmatched Ref on the longer side. Example: refs1 at bytes 1 and
            // 3, refs2 at byte 1 only, first pair Same; a constant difference at byte 2 lies
            // before byte 3 and gives ModeSwitch, while no constant difference gives Different.
            if (result == CompareResult.Same && refs1.Count != refs2.Count)
            {
                // If all the Ref elements in the matching range are the same,
                // but one side has more Ref elements than the other,
                // the Const element difference is accepted if it lies before
                // the first remaining Ref element
                uint rM; // ByteOffset of the first remaining Ref
                if (refs1.Count > refs2.Count)
                {
                    rM = refs1[n].ByteOffset;
                }
                else
                {
                    rM = refs2[n].ByteOffset;
                }
                if (constByteOffset >= 0 && constByteOffset < rM)
                {
                    result = CompareResult.ModeSwitch;
                }
                else
                {
                    if (refs1.Count > refs2.Count)
                    {
                        reason = path + ": Ref(s) missing on first Submodule";
                    }
                    else
                    {
                        reason = path + ": Ref(s) missing on second Submodule";
                    }
                    result = CompareResult.Different;
                }
            }

            // All compared Refs agree, yet the constants differ at or after their offsets, or
            // there are no Refs at all: still a ModeSwitch. Example: two records without Refs and
            // with different Const data are compatible.
            if (result == CompareResult.Same)
            {
                if (constByteOffset >= 0)
                {
                    result = CompareResult.ModeSwitch;
                }
            }

            // Only when Refs and constants fully agree does a differing Length make the records
            // different; e.g. identical content with Length 4 versus 6 fails.
            if (result == CompareResult.Same)
            {
                if (length1 != length2)
                {
                    reason = path + string.Format(CultureInfo.InvariantCulture, ": Ref and Const same, but @Length different: {0} versus {1}",
                    length1, length2);
                    result = CompareResult.Different;
                }
            }

            // A ModeSwitch falls through to the compatible return with reason reset to empty.
            if (result == CompareResult.Different)
            {
                return false;
            }

            reason = "";
            return true;
        }

        // Compare PhysicalSubslots (as value lists)

        static private bool IsCompatiblePhysicalSubslots(XmlElement xeParent1, XmlElement xeParent2, out string reason)
        {
            // Used by DapT and ModuleT: absent on both sides is compatible, present on one only is
            // a difference, and otherwise IsValueListSame decides.
            XmlAttribute x1 = xeParent1.GetAttributeNode("PhysicalSubslots");
            XmlAttribute x2 = xeParent2.GetAttributeNode("PhysicalSubslots");

            if (x1 == null && x2 != null)
            {
                reason = "@PhysicalSubslots missing on first Item";
                return false;
            }

            if (x1 != null && x2 == null)
            {
                reason = "@PhysicalSubslots missing on second Item";
                return false;
            }

            if (x1 != null)
            {
                if (!IsValueListSame(x1.Value, x2.Value))
                {
                    reason = "@PhysicalSubslots different";
                    return false;
                }
            }

            reason = "";
            return true;
        }

        // compare attribute values sorted as value lists, like: PhysicalSlots="0..1" AllowedInSlots="0..1"

        static private bool IsValueListSame(string v1, string v2)
        {
            // Both strings are normalized to sorted, merged ranges and then compared range by
            // range. Example: "1 2 3" and "1..3" both become the single range 1..3 and match;
            // "1..3" and "1..4" do not.
            List<ValueRangeT> vr1 = NormalizeValueList(v1);
            List<ValueRangeT> vr2 = NormalizeValueList(v2);

            // Different range counts after merging already mean different value sets.
            if (vr1.Count != vr2.Count)
                return false;
            ValueRangeComparer c = new ValueRangeComparer();
            for (int i = 0; i < vr1.Count; i++)
            {
                if (c.Compare(vr1[i], vr2[i]) != 0)
                    return false;
            }
            return true;
        }

        static private List<ValueRangeT> NormalizeValueList(string valueList)
        {
            // The value ranges are not necessarily in ascending order,
            // so the list is sorted first, e.g. "0..1 5 2..4"

            var r = new List<ValueRangeT>();
            // The split is on single spaces, so consecutive spaces or an empty string yield an
            // empty token, which UInt32.Parse rejects with FormatException.
            string[] a = valueList.Split(@" ".ToCharArray());
            foreach (string b in a)
            {
                ValueRangeT vr = new ValueRangeT();
                if (b.Contains(@".."))
                {
                    // Splitting "2..4" at each dot gives "2", "" and "4", so the upper bound is
                    // the third element.
                    string[] c = b.Split(".".ToCharArray());
                    vr.From = UInt32.Parse(c[0], CultureInfo.InvariantCulture);
                    vr.To = UInt32.Parse(c[2], CultureInfo.InvariantCulture); // there are two '..' hence index 2
                }
                else
                {
                    vr.From = UInt32.Parse(b, CultureInfo.InvariantCulture);
                    vr.To = vr.From;
                }
                r.Add(vr);
            }
            // Example: "7 0..2 3" sorts to 0..2, 3..3, 7..7 and then merges to 0..3 and 7..7.
            r.Sort(new ValueRangeComparer());
            // merge gaplessly following ranges
            int i = 0;
            while (i + 1 < r.Count)
            {
                // Merging happens only when the next range starts right after the current one
                // ends; i then stays put so the merged range can absorb further neighbors.
                // Overlapping ranges are left as they are.
                if (r[i].To + 1 == r[i + 1].From)
                {
                    ValueRangeT vr = r[i];
                    vr.To = r[i + 1].To;
                    r[i] = vr;
                    r.RemoveAt(i + 1);
                }
                else
                    i++;
            }

            return r;
        }

        /// <summary>
        /// Optional boolean without default: presence must match, and values are compared after
        /// XmlConvert.ToBoolean, so "1" equals "true" and "0" equals "false".
        /// </summary>
        static private bool IsOptionalBoolAttributeSame(XmlElement xeParent1, XmlElement xeParent2, string path, string attributeName, out string reason)
        {
            if (path != "") path += "/";

            XmlAttribute x1 = xeParent1.GetAttributeNode(attributeName);
            XmlAttribute x2 = xeParent2.GetAttributeNode(attributeName);

            if (x1 == null && x2 != null)
            {
                reason = path + "@" + attributeName + " missing on first item";
                return false;
            }

            if (x1 != null && x2 == null)
            {
                reason = path + "@" + attributeName + " missing on second item";
                return false;
            }

            if (x1 != null)
            {
                if (XmlConvert.ToBoolean(x1.Value) !=
                    XmlConvert.ToBoolean(x2.Value))
                {
                    reason = path + "@" + attributeName + " different";
                    return false;
                }
            }

            reason = "";
            return true;
        }

        /// <summary>
        /// An absent attribute takes defaultValue before comparing, so absence equals the default
        /// written out.
        /// </summary>
        static private bool IsOptionalBoolAttributeWithDefaultValueSame(XmlElement xeParent1, XmlElement xeParent2, string path, string attributeName, bool defaultValue, out string reason)
        {
            if (path != "") path += "/";

            XmlAttribute x1 = xeParent1.GetAttributeNode(attributeName);
            XmlAttribute x2 = xeParent2.GetAttributeNode(attributeName);

            bool v1 = (x1 == null) ? defaultValue : XmlConvert.ToBoolean(x1.Value);
            bool v2 = (x2 == null) ? defaultValue : XmlConvert.ToBoolean(x2.Value);
            if (v1 != v2)
            {
                reason = path + "@" + attributeName + " different";
                return false;
            }

            reason = "";
            return true;
        }

        /// <summary>
        /// Byte variant of the default comparison; an absent side takes defaultValue, a present one
        /// is parsed by XmlConvert.ToByte.
        /// </summary>
        static private bool IsOptionalUInt8AttributeWithDefaultValueSame(XmlElement xeParent1, XmlElement xeParent2, string path, string attributeName, byte defaultValue, out string reason)
        {
            if (path != "") path += "/";

            XmlAttribute x1 = xeParent1.GetAttributeNode(attributeName);
            XmlAttribute x2 = xeParent2.GetAttributeNode(attributeName);

            byte v1 = (x1 == null) ? defaultValue : XmlConvert.ToByte(x1.Value);
            byte v2 = (x2 == null) ? defaultValue : XmlConvert.ToByte(x2.Value);
            if (v1 != v2)
            {
                reason = path + "@" + attributeName + " different";
                return false;
            }

            reason = "";
            return true;
        }

        /// <summary>
        /// Optional 16-bit number: presence must match, and values are compared numerically, so
        /// "05" and "5" are equal.
        /// </summary>
        static private bool IsOptionalUInt16AttributeSame(XmlElement xeParent1, XmlElement xeParent2, string path, string attributeName, out string reason)
        {
            if (path != "") path += "/";

            XmlAttribute x1 = xeParent1.GetAttributeNode(attributeName);
            XmlAttribute x2 = xeParent2.GetAttributeNode(attributeName);

            if (x1 == null && x2 != null)
            {
                reason = path + "@" + attributeName + " missing on first item";
                return false;
            }

            if (x1 != null && x2 == null)
            {
                reason = path + "@" + attributeName + " missing on second item";
                return false;
            }

            if (x1 != null)
            {
                if (XmlConvert.ToUInt16(x1.Value) !=
                    XmlConvert.ToUInt16(x2.Value))
                {
                    reason = path + "@" + attributeName + " different";
                    return false;
                }
            }

            reason = "";
            return true;
        }

        /// <summary>
        /// 32-bit variant with a default: an absent side takes defaultValue before the numeric
        /// comparison.
        /// </summary>
        static private bool IsOptionalUInt32AttributeWithDefaultValueSame(XmlElement xeParent1, XmlElement xeParent2, string path, string attributeName, uint defaultValue, out string reason)
        {
            if (path != "") path += "/";

            XmlAttribute x1 = xeParent1.GetAttributeNode(attributeName);
            XmlAttribute x2 = xeParent2.GetAttributeNode(attributeName);

            uint v1 = (x1 == null) ? defaultValue : XmlConvert.ToUInt32(x1.Value);
            uint v2 = (x2 == null) ? defaultValue : XmlConvert.ToUInt32(x2.Value);
            if (v1 != v2)
            {
                reason = path + "@" + attributeName + " different";
                return false;
            }

            reason = "";
            return true;
        }

        /// <summary>
        /// Mandatory 16-bit number: both attributes must exist, since GetAttribute returns an empty
        /// string for a missing one and parsing it throws FormatException rather than reporting a
        /// difference.
        /// </summary>
        static private bool IsMandatoryUInt16AttributeSame(XmlElement xeParent1, XmlElement xeParent2, string path, string attributeName, out string reason)
        {
            // A non-empty path gets a trailing slash, so path "IsochroneMode" and attribute
            // "T_DC_Base" give the reason "IsochroneMode/@T_DC_Base different".
            if (path != "") path += "/";

            ushort v1 = XmlConvert.ToUInt16(xeParent1.GetAttribute(attributeName));
            ushort v2 = XmlConvert.ToUInt16(xeParent2.GetAttribute(attributeName));
            if (v1 != v2)
            {
                reason = path + "@" + attributeName + " different";
                return false;
            }

            reason = "";
            return true;
        }

        /// <summary>
        /// 32-bit variant of the mandatory comparison, with the same behavior on absence.
        /// </summary>
        static private bool IsMandatoryUInt32AttributeSame(XmlElement xeParent1, XmlElement xeParent2, string path, string attributeName, out string reason)
        {
            if (path != "") path += "/";

            uint v1 = XmlConvert.ToUInt32(xeParent1.GetAttribute(attributeName));
            uint v2 = XmlConvert.ToUInt32(xeParent2.GetAttribute(attributeName));
            if (v1 != v2)
            {
                reason = path + "@" + attributeName + " different";
                return false;
            }

            reason = "";
            return true;
        }

        /// <summary>
        /// Skips the first two characters without checking them and parses the rest as hexadecimal;
        /// a value shorter than two characters throws ArgumentOutOfRangeException, and one beyond
        /// 32 bits throws OverflowException.
        /// </summary>
        static private UInt32 ReadHex32(XmlElement xeParent, string attributeName)
        {
            string attr = xeParent.GetAttribute(attributeName).Substring(2); // skip '0x' prefix
            return UInt32.Parse(attr, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Example: "  M1 \t\r\n X " becomes "M1 X".
        /// </summary>
        static private string CollapseWhitespace(string s)
        {
            // This is not efficient on big strings.
            // But we need only handle a few bytes
            return s_CollapseWhitespaceRegex.Replace(s, " ").Trim();
        }

        /// <summary>
        /// Scans every element matching xpath below xeStartingPoint and returns the first whose
        /// attribute, after whitespace collapsing, equals attributeValue; the callers collapse
        /// attributeValue too, so both sides are compared in the same form. Elements without the
        /// attribute are skipped, and null means no match.
        /// </summary>
        static XmlElement GetElementById(XmlElement xeStartingPoint,
            string xpath, string attributeName, string attributeValue,
            XmlNamespaceManager nsmgr)
        {
            var xl = xeStartingPoint.SelectNodes(xpath, nsmgr);
            foreach(XmlElement xeModuleItem in xl)
            {
                var xaModuleItemId = xeModuleItem.GetAttributeNode(attributeName);
                if(xaModuleItemId == null) 
                    continue; // should not happen, since ID is mandatory for module items

                string moduleItemID = CollapseWhitespace(xaModuleItemId.Value); // handle whitespace
                // The comparison is an exact, case-sensitive string match.
                if(moduleItemID == attributeValue)
                    return xeModuleItem;
            }

            // found nothing. The gsd is not ok. We did not check earlier, because this check
            // is done in the regarding InterpreterNode's. Just, the InterpreterNode's
            // has not been evaluated yet.
            return null;
        }

        /// <summary>
        /// Assigns the shared namespace manager, builds the DAP, module and submodule items with
        /// their links, then evaluates the three group sets. xeApplicationProcess is cast to
        /// XmlElement when module and submodule items are looked up by ID, so it must be an
        /// element.
        /// </summary>
        public static void Check(XmlNode xeApplicationProcess, XmlNamespaceManager namespaceManager, ReportStore store)
        {
            // Must happen first: every XPath query in this class, including those in the compare
            // helpers called from AllItemGroups.Add, uses s_Nsmgr.
            s_Nsmgr = namespaceManager;

            //
            // a) DAP versus DAP compare
            //
            // All DAPs are grouped by their ident numbers and their compatibility,
            // which is evaluated by DapT.IsCompatibleWith

            XmlNodeList xlDeviceAccessPointItem = xeApplicationProcess.SelectNodes(
                @"gsddef:DeviceAccessPointList/gsddef:DeviceAccessPointItem", s_Nsmgr);
            
            var dapGroupList = new AllItemGroups<DapT>();
            // Maps each DAP element to its DapT so the module pass starts from the same DAP
            // objects and their DapGroup references.
            var dapGroupMap = new Dictionary<XmlElement, DapT>();
            foreach (XmlElement xeDap in xlDeviceAccessPointItem)
            {
                DapT dap = new DapT(xeDap);
                dapGroupMap.Add(xeDap, dap);

                // Grouping happens while adding, so a DAP's group is fixed when Add returns;
                // DapGroup keeps that list.
                dap.DapGroup = dapGroupList.Add(dap);
            }
            //
            // b) Module versus Module compare
            //    The DAPs themselves and all modules usable with them are grouped,
            //    remembering the DAPs each module can be plugged with

            var modGroupList = new AllItemGroups<ModuleT>();
            var modGroupMap = new Dictionary<XmlElement, ModuleT>();
            foreach (KeyValuePair<XmlElement, DapT> kv in dapGroupMap)
            {
                DapT dap = kv.Value;

                // the DAP itself is a module too
                ModuleT module = new ModuleT(dap.X);
                module.IsDap = true;
                modGroupMap.Add(dap.X, module);

                module.ModuleGroup = modGroupList.Add(module);

                module.Daps.Add(dap);

                // the modules usable with this DAP
                XmlNodeList xlModuleItemTarget = dap.X.SelectNodes(
                    @"gsddef:UseableModules/gsddef:ModuleItemRef/@ModuleItemTarget", s_Nsmgr);

                // Each ModuleItemRef target is resolved by whitespace-collapsed ID. A ModuleItem
                // referenced by several DAPs gets a single ModuleT, created and grouped the first
                // time, and gains each referencing DAP in its Daps list.
                foreach (XmlAttribute xaModuleItemTarget in xlModuleItemTarget)
                {
                    XmlElement xeModuleItem = GetElementById(

                        (XmlElement)xeApplicationProcess,
                        "gsddef:ModuleList/gsddef:ModuleItem",
                        "ID", CollapseWhitespace(xaModuleItemTarget.Value),
                        s_Nsmgr);

                    // A target with no matching ModuleItem is skipped.
                    if (xeModuleItem == null)
                        continue;
                    if (!modGroupMap.TryGetValue(xeModuleItem, out module))
                    {
                        module = new ModuleT(xeModuleItem);
                        module.IsDap = false;
                        modGroupMap.Add(xeModuleItem, module);
                        module.ModuleGroup = modGroupList.Add(module);
                    }
                    module.Daps.Add(dap);
                }
            }

            //
            // c) Submodule versus Submodule compare
            //    All submodules of each module are grouped,
            //    remembering the modules each submodule can be plugged into

            var SubmoduleGroupList = new AllItemGroups<SubmoduleT>();
            var submoduleGroupMap = new Dictionary<XmlElement, SubmoduleT>();

            // Every ModuleT, DAPs included, contributes its system defined submodules, its virtual
            // submodules and the submodules it references; a submodule element reached from
            // several modules gets one SubmoduleT listing all of them.
            foreach (KeyValuePair<XmlElement, ModuleT> kv in modGroupMap)
            {
                ModuleT module = kv.Value;

                // system defined submodules (interface and ports)
                XmlNodeList xl2 = module.X.SelectNodes(
                    @"gsddef:SystemDefinedSubmoduleList/gsddef:InterfaceSubmoduleItem|gsddef:SystemDefinedSubmoduleList/gsddef:PortSubmoduleItem", s_Nsmgr);
                // Interface and port submodules sit inside the module element, so each is reached
                // through the module that contains it.
                foreach (XmlElement xe2 in xl2)
                {
                    SubmoduleT submodule;
                    if (!submoduleGroupMap.TryGetValue(xe2, out submodule))
                    {
                        submodule = new SubmoduleT(xe2);
                        submoduleGroupMap.Add(xe2, submodule);

                        submodule.SubmoduleGroup = SubmoduleGroupList.Add(submodule);
                    }
                    submodule.Modules.Add(module);                   
                }
                
                // virtual submodules
                XmlNodeList xl3 = module.X.SelectNodes(
                   @"gsddef:VirtualSubmoduleList/gsddef:VirtualSubmoduleItem", s_Nsmgr);
                
                foreach (XmlElement xe2 in xl3)
                {                   
                    SubmoduleT submodule;
                    if (!submoduleGroupMap.TryGetValue(xe2, out submodule))
                    {
                        submodule = new SubmoduleT(xe2);
                        submoduleGroupMap.Add(xe2, submodule);

                        submodule.SubmoduleGroup = SubmoduleGroupList.Add(submodule);
                    }
                    submodule.Modules.Add(module);
                }


                // the submodules usable with this module
                XmlNodeList xlSubmoduleItemTarget = module.X.SelectNodes(
                    @"gsddef:UseableSubmodules/gsddef:SubmoduleItemRef/@SubmoduleItemTarget", s_Nsmgr);

                // Referenced submodules come from the shared SubmoduleList, where only
                // SubmoduleItem and PortSubmoduleItem elements are searched; a target with no
                // match is skipped.
                foreach (XmlAttribute SubmoduleItemTarget in xlSubmoduleItemTarget)
                {
                    XmlElement SubmoduleItem = GetElementById(

                        (XmlElement)xeApplicationProcess,
                        "gsddef:SubmoduleList/gsddef:SubmoduleItem|gsddef:SubmoduleList/gsddef:PortSubmoduleItem",
                        "ID", CollapseWhitespace(SubmoduleItemTarget.Value),
                        s_Nsmgr);

                    if (SubmoduleItem == null)
                        continue;
                    SubmoduleT Submodule;
                    if (!submoduleGroupMap.TryGetValue(SubmoduleItem, out Submodule))
                    {
                        Submodule = new SubmoduleT(SubmoduleItem);
                        submoduleGroupMap.Add(SubmoduleItem, Submodule);
                        Submodule.SubmoduleGroup = SubmoduleGroupList.Add(Submodule);
                    }

                    Submodule.Modules.Add(module);
                }

            }

            // OK, now analyze the gathered information and announce all submodules and 
            // devices which have the same ident number but are not compatible to each other
            dapGroupList.EvaluateGroups(store);
            modGroupList.EvaluateGroups(store);
            SubmoduleGroupList.EvaluateGroups(store);
        }
    }
}
