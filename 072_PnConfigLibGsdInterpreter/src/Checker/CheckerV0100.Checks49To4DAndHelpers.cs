#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using System.Xml;
using System.Xml.Linq;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    using Report = I18N.PnGsd.Common.Report;
    using ReportCategory = I18N.PnGsd.Common.ReportCategory;
    using GSDI = I18N.PnGsd.Common.GSDI;


    /// <summary>
    /// Checks the GSDML-v1.0-<constant>PROFIBUS-GSD version</constant>.
    /// </summary>
    internal partial class CheckerV0100 : ICheckerObject
    {
    #region Validation

        /// <summary>
        /// An auxiliary class holding the name of an element and the attributes parsed for it.
        /// </summary>
        internal class ValidationContext
        {
#region Fields

            private string m_ElementName;
            private Hashtable m_Attributes;
#endregion Fields

#region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="ValidationContext"/> class.
            /// </summary>
            public ValidationContext()
            {
                // An unnamed context starts with an empty name rather than null, so ElementName
                // can be used without a null check.
                m_ElementName = "";
                m_Attributes = null;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ValidationContext"/> class.
            /// </summary>
            /// <param name="elementname">The elementname to initialize with.</param>
            public ValidationContext(string elementname)
            {
                m_ElementName = elementname;
                m_Attributes = null;
            }

#endregion Constructors

#region Properties

            /// <summary>
            /// Gets the name of the element.
            /// </summary>
            /// <value>
            /// The name of the element.
            /// </value>
            internal string ElementName
            {
                get { return m_ElementName; }
            }

            /// <summary>
            /// Gets the attributes.
            /// </summary>
            /// <value>
            /// The attributes.
            /// </value>
            internal Hashtable Attributes
            {
                get { return m_Attributes; }
            }

#endregion Properties

#region Methods

            /// <summary>
            /// Adds the attribute to the validation context.
            /// Generally speaking: tells the context that an attribute has been parsed
            /// You normally need this if there are inner elements that impose constraints
            /// on the outer element(s).
            /// </summary>
            /// <param name="name">The name of the attribute.</param>
            /// <param name="val">The value of the attribute.</param>
            /// <returns>
            /// 	<c>true</c> if attribute was successfully added;
            /// otherwise, <c>false</c>.
            /// </returns>
            internal virtual bool AddAttribute(string name, string val)
            {
                // The table is created on the first added attribute only, so Attributes stays null
                // for a context that never received one.
                if (m_Attributes == null)
                    m_Attributes = new Hashtable();
                // The first value recorded for a name wins; later duplicates are ignored, and the
                // method still returns true.
                if (!m_Attributes.ContainsKey(name))
                    m_Attributes.Add(name, val);
                return true;
            }

#endregion Methods
        } // class ValidationContext

#endregion Validation

#region Element Description

            /// <summary>
            /// Gets the element descriptions.
            /// </summary>
            /// <value>
            /// The element descriptions.
            /// </value>
            protected static Dictionary<string, string> ElementDescriptions { get; } = new Dictionary<string, string>();

#endregion Element Description

#region Counter Comparer

        /// <summary>
        /// Implements a comparer of ref elements for sorting them.
        /// The comparer implements a cascaded comparison ordering: first is textid,
        /// if equal, next datatype, ... (see code).
        /// </summary>
        internal class RefComparer : IComparer<XElement>
        {
            /// <summary>
            /// Compares the specified ref elements and their attributes.
            /// </summary>
            /// <param name="x">ref element 1.</param>
            /// <param name="y">ref element 2.</param>
            /// <returns>-1,0,1 for less, equal, greater - vice versa.</returns>
            public int Compare(XElement x, XElement y)
            {
                // Nulls are rejected rather than sorted first, so any list handed to Sort must not
                // contain null elements.
                if (x == null)
                    throw new ArgumentNullException("x");
                if (y == null)
                    throw new ArgumentNullException("y");

                // TextId is compared first and each further attribute only breaks ties, so Refs
                // that differ only in AllowedValues sort next to each other. Comparing
                // invariant-culture text means BitLength "16" sorts before "8".
                int retval = string.Compare(Help.GetAttributeValueFromXElement(x, "TextId"),
                                  Help.GetAttributeValueFromXElement(y, "TextId"),
                          StringComparison.InvariantCulture);
                if (retval != 0)
                    return retval;

                retval = string.Compare(Help.GetAttributeValueFromXElement(x, "DataType"),
                                  Help.GetAttributeValueFromXElement(y, "DataType"),
                          StringComparison.InvariantCulture);
                if (retval != 0)
                    return retval;

                retval = string.Compare(Help.GetAttributeValueFromXElement(x, "Visible"),
                                  Help.GetAttributeValueFromXElement(y, "Visible"),
                          StringComparison.InvariantCulture);
                if (retval != 0)
                    return retval;

                retval = string.Compare(Help.GetAttributeValueFromXElement(x, "Changeable"),
                                  Help.GetAttributeValueFromXElement(y, "Changeable"),
                          StringComparison.InvariantCulture);
                if (retval != 0)
                    return retval;

                retval = string.Compare(Help.GetAttributeValueFromXElement(x, "BitLength"),
                                  Help.GetAttributeValueFromXElement(y, "BitLength"),
                                  StringComparison.InvariantCulture);
                if (retval != 0)
                    return retval;

                retval = string.Compare(Help.GetAttributeValueFromXElement(x, "DefaultValue"),
                                  Help.GetAttributeValueFromXElement(y, "DefaultValue"),
                                  StringComparison.InvariantCulture);
                if (retval != 0)
                    return retval;

                retval = string.Compare(Help.GetAttributeValueFromXElement(x, "AllowedValues"),
                                  Help.GetAttributeValueFromXElement(y, "AllowedValues"),
                                  StringComparison.InvariantCulture);
                return retval;
            }
        }

#endregion Counter Comparer

#region Designation Helper Types

            /// <summary>
            /// Slot usage types.
            /// Some slots are fixed for particular modules or submodules (because of construction)!
            /// </summary>
            protected enum SlotUsage
            {
                /// <summary>
                /// The slot is allowed for some kind of module / submodule
                /// but is unused for the current considered kind.
                /// </summary>
                Allowed,

                /// <summary>
                /// The slot is used by the considered kind of module / submodule.
                /// </summary>
                Used,

                /// <summary>
                /// The slot is used by the considered kind of module / submodule
                /// and it can't changed by GSD in any way (because of construction).
                /// </summary>
                Fixed
            }

            /// <summary>
            /// Determines if a slot is used or is fixed.
            /// </summary>
            protected struct SlotInfo
            {
                /// <summary>
                /// The slot usage (used | fixed).
                /// </summary>
                public SlotUsage Usage;

                /// <summary>
                /// The used or fixed ModuleItemRef.
                /// </summary>
                public XElement ModuleItemRef;
            }
#endregion Designation Helper Types

        /// <summary>
        /// Check the ModuleIdentNumber attribute for format conformance.
        /// The value must be a hexadecimal number with prefix 0x and 1 to 8 digits.
        /// </summary>
        protected virtual bool CheckCn_0X00010049()
        {
            IEnumerable<XAttribute> attributeList = Gsd.Descendants(NamespaceGsdDef + "ModuleItem").Attributes("ModuleIdentNumber");

            // Attributes inside embedded content are dropped before checking, so each of them is
            // reported, if at all, in its own context.
            Help.RemoveXAttributesUnderEmbedded(ref attributeList, Nsmgr, Gsd);

            foreach (XAttribute attribute in attributeList)
            {
                var val = attribute.Value;
                // Anchored pattern: the prefix must be lowercase "0x" and 1 to 8 hex digits must
                // follow, so "0X1", "0x" and "0x123456789" all fail. With at most 8 digits the
                // value fits in 32 bits.
                if (!Regex.IsMatch(val, "^0x[0-9a-fA-F]{1,8}$"))
                {
                    string msg = Help.GetMessageString("M_0x00010049_1");
                    string path = Help.GetXPath(attribute);
                    IXmlLineInfo info = attribute;
                    Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError,
                        info.LineNumber,
                        info.LinePosition,
                        msg,
                        path,
                        ReportCategories.TypeSpecific,
                        "0x00010049_1");
                }
            }

            // The check always returns true; any findings reach the caller only through the
            // reports announced on Store.
            return true;

        } // CheckCn_0X00010049()


        /// <summary>
        /// Check the SubmoduleIdentNumber attribute for format conformance.
        /// The value must be a hexadecimal number with prefix 0x and 1 to 8 digits.
        /// </summary>
        protected virtual bool CheckCn_0X0001004A()
        {
            // The attribute name is matched without a namespace, so the parent's local name
            // restricts the check to the two submodule item kinds that carry it.
            IEnumerable<XAttribute> attributeList =
                from xat in Gsd.Descendants().Attributes("SubmoduleIdentNumber")
                where xat.Parent.Name.LocalName == "VirtualSubmoduleItem" ||
                      xat.Parent.Name.LocalName == "SubmoduleItem"
                select xat;

            Help.RemoveXAttributesUnderEmbedded(ref attributeList, Nsmgr, Gsd);

            foreach (XAttribute attribute in attributeList)
            {
                var val = attribute.Value;
                // Same rule as for ModuleIdentNumber: lowercase "0x" followed by 1 to 8 hex
                // digits, nothing else.
                if (!Regex.IsMatch(val, "^0x[0-9a-fA-F]{1,8}$"))
                {
                    string msg = Help.GetMessageString("M_0x0001004A_1");
                    string path = Help.GetXPath(attribute);
                    IXmlLineInfo info = attribute;
                    Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError,
                        info.LineNumber,
                        info.LinePosition,
                        msg,
                        path,
                        ReportCategories.TypeSpecific,
                        "0x0001004A_1");

                }
            }

            return true;
        } // CheckCn_0X0001004A()


        /// <summary>
        /// Checks each attribute GraphicFile of element GraphicItem for occurence of strings
        /// ending in .bmp or .ico and issues a warning if exists (deprecated).
        /// </summary>
        protected virtual bool CheckCn_0X0001004B()
        {
            const string attributename = "GraphicFile";
            const string Msgkey = "M_0x0001004B_1";

            IEnumerable<XElement> elementList = Gsd.Descendants(NamespaceGsdDef + "GraphicItem");

            Help.RemoveXElementsUnderEmbedded(ref elementList, Nsmgr, Gsd);

            foreach (XElement elm in elementList)
            {
                string val = Help.GetAttributeValueFromXElement(elm, attributename);
                // The extension test ignores case, so "Logo.BMP" warns too; a missing attribute is
                // expected to yield a non-null value here, otherwise EndsWith would throw.
                if (val.EndsWith(".bmp", StringComparison.InvariantCultureIgnoreCase) ||
                    val.EndsWith(".ico", StringComparison.InvariantCultureIgnoreCase))
                {
                    string msg = Help.GetMessageString(Msgkey);
                    string path = Help.GetXPath(elm);
                    IXmlLineInfo info = elm;
                    Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtWarning,
                        info.LineNumber,
                        info.LinePosition,
                        msg,
                        path,
                        ReportCategories.TypeSpecific,
                        "0x0001004B_1");
                }
            }

            return true;
        }    // protected virtual bool CheckCn_0X0001004B()

        /// <summary>
        /// Checks that Ref elements with attribute Changeable=false allow only one value,
        /// i.e. AllowedValues holds a single entry and a range in it has equal bounds.
        /// </summary>
        protected virtual bool CheckCn_0X0001004C()
        {
            // Only Ref elements that carry Changeable are passed on, because the later ToBoolean
            // call needs the attribute to be present.
            IEnumerable<XElement> elementList = Gsd.Descendants(NamespaceGsdDef + "Ref").Where(x => x.Attribute("Changeable") != null);

            Help.RemoveXElementsUnderEmbedded(ref elementList, Nsmgr, Gsd);

            CheckAllowedValuesAgainstChangeableFalse(elementList);
            return true;
        } // Cn_0X0001004C

        /// <summary>
        /// Check if only one value is configured.
        /// E.g. report a warning if from .. to are not equal!
        /// </summary>
        /// <param name="elementList">The list of 'Ref' XElements found in the current device model.</param>
        protected virtual void CheckAllowedValuesAgainstChangeableFalse(IEnumerable<XElement> elementList)
        {
            foreach (XElement xelt in elementList)
            {
                // XmlConvert.ToBoolean accepts only "true", "false", "1" and "0" and throws on any
                // other text, so a malformed Changeable value stops this check.
                bool changeable = XmlConvert.ToBoolean(Help.GetAttributeValueFromXElement(xelt, "Changeable"));
                if (!changeable)
                {
                    string value = Help.GetAttributeValueFromXElement(xelt, "AllowedValues");
                    // Without AllowedValues the Ref has no list to contradict Changeable=false, so
                    // nothing is reported.
                    if (string.IsNullOrEmpty(value))
                        // Allowdedvalues is optional - we're good here
                        continue;

                    string[] valueArray = value.Split(" ".ToCharArray());
                    bool reportIssue = false;

                    // More than one space-separated entry means several values are allowed, so the
                    // warning is raised without looking at the entries themselves. Two spaces in a
                    // row also produce an empty entry and count here.
                    if (valueArray.Count() > 1)
                        reportIssue = true;
                    else
                    {
                        // Only reached with exactly one entry, so this loop runs at most once; the
                        // break on reportIssue never fires in practice.
                        foreach (string avrLine in valueArray)
                        {
                            if (reportIssue)
                                break;

                            if (avrLine.Contains(".."))
                            {
                                string[] valStringMinMax = avrLine.Split(new string[] { ".." }, StringSplitOptions.None);
                                // A range such as "5..5" passes because both bounds are equal as
                                // strings; "5..7" is reported, and "5..05" is reported as well,
                                // since the bounds are compared as text rather than as numbers.
                                if (valStringMinMax[0] != valStringMinMax[1])
                                    reportIssue = true;
                            }
                        }
                    }

                    if (reportIssue == true)
                    {
                        string msg = Help.GetMessageString("M_0x0001004C_1");
                        string path = Help.GetXPath(xelt);
                        IXmlLineInfo info = xelt;
                        Store.CreateAndAnnounceReport(
                            GSDI.ReportTypes.GsdrtWarning,
                            info.LineNumber,
                            info.LinePosition,
                            msg,
                            path,
                            ReportCategories.TypeSpecific,
                            "0x0001004C_1");
                    }
                }
            }
        } // CheckAllowedValuesAgainstChangeableFalse


        /// <summary>
        /// Check if attributes contain invalid values.
        /// </summary>
        protected virtual bool CheckCn_0X0001004D()
        {
            // Attribute "ResetToFactoryModes"
            IEnumerable<XAttribute> attributeList = Gsd.Descendants().Attributes("ResetToFactoryModes");
            Help.RemoveXAttributesUnderEmbedded(ref attributeList, Nsmgr, Gsd);
            foreach (XAttribute attribute in attributeList)
            {
                // The value list is normalized first, so ranges and single values are checked
                // alike against the maximum; the normalizing step receives Store so it can report
                // its own problems.
                var valueList = ValueListHelper.NormalizeValueList(attribute, Store);
                // ResetToFactoryModes entries above 32767 are an error.
                if (ValueListHelper.DoesValueListExceedsMaximum(valueList, 32767u))
                {
                    string msg = Help.GetMessageString("M_0x0001004D_1");
                    string path = Help.GetXPath(attribute);
                    IXmlLineInfo info = attribute;
                    Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError,
                        info.LineNumber,
                        info.LinePosition,
                        msg,
                        path,
                        ReportCategories.TypeSpecific,
                        "0x0001004D_1");
                }
            }


            // Attribute "SlotList"
            IEnumerable<XAttribute> attributeList2 =
                from xat in Gsd.Descendants().Attributes("SlotList")
                where xat.Parent.Name.LocalName == "SlotGroup"
                select xat;
            Help.RemoveXAttributesUnderEmbedded(ref attributeList2, Nsmgr, Gsd);
            foreach (XAttribute attribute in attributeList2)
            {
                var valueList = ValueListHelper.NormalizeValueList(attribute, Store);
                // Slot numbers above 32767 are an error.
                if (ValueListHelper.DoesValueListExceedsMaximum(valueList, 32767u))
                {
                    string msg = Help.GetMessageString("M_0x0001004D_2");
                    string path = Help.GetXPath(attribute);
                    IXmlLineInfo info = attribute;
                    Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError,
                        info.LineNumber,
                        info.LinePosition,
                        msg,
                        path,
                        ReportCategories.TypeSpecific,
                        "0x0001004D_2");
                }
            }


            // Attribute "SupportedSubstitutionModes"
            IEnumerable<XAttribute> attributeList3 = Gsd.Descendants().Attributes("SupportedSubstitutionModes");
            Help.RemoveXAttributesUnderEmbedded(ref attributeList3, Nsmgr, Gsd);
            foreach (XAttribute attribute in attributeList3)
            {
                var valueList = ValueListHelper.NormalizeValueList(attribute, Store);
                // SupportedSubstitutionModes and MAUTypes both allow values up to 65535, the
                // 16-bit unsigned maximum.
                if (ValueListHelper.DoesValueListExceedsMaximum(valueList, 65535u))
                {
                    string msg = Help.GetMessageString("M_0x0001004D_3");
                    string path = Help.GetXPath(attribute);
                    IXmlLineInfo info = attribute;
                    Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError,
                        info.LineNumber,
                        info.LinePosition,
                        msg,
                        path,
                        ReportCategories.TypeSpecific,
                        "0x0001004D_3");
                }
            }


            // Attribute "MAUTypes"
            IEnumerable<XAttribute> attributeList4 = Gsd.Descendants().Attributes("MAUTypes");
            Help.RemoveXAttributesUnderEmbedded(ref attributeList4, Nsmgr, Gsd);
            foreach (XAttribute attribute in attributeList4)
            {
                var valueList = ValueListHelper.NormalizeValueList(attribute, Store);
                if (ValueListHelper.DoesValueListExceedsMaximum(valueList, 65535u))
                {
                    string msg = Help.GetMessageString("M_0x0001004D_4");
                    string path = Help.GetXPath(attribute);
                    IXmlLineInfo info = attribute;
                    Store.CreateAndAnnounceReport(
                        GSDI.ReportTypes.GsdrtError,
                        info.LineNumber,
                        info.LinePosition,
                        msg,
                        path,
                        ReportCategories.TypeSpecific,
                        "0x0001004D_4");
                }
            }

            return true;
        } // CheckCn_0X0001004D()
    } // class CheckerV0100
}
