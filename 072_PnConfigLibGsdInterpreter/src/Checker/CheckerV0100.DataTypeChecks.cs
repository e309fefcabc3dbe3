/*
 * Checks one GSD element's DataType against its DefaultValue, AllowedValues and ValueItemTarget
 * attributes. Each finding is sent to Store.CreateAndAnnounceReport and also appended to errList
 * as a "w" or "e" prefix, the report code and the message. CheckValuesAndDataTypes decides the
 * path. Listed non-numeric types get presence warnings and a regular-expression test of
 * DefaultValue. Every other type is parsed with Help.GetValueByDataType and goes through six
 * cross-checks run in a fixed order, in a signed long variant for the Integer, N and X types and
 * an unsigned ulong variant for the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    internal partial class CheckerV0100 : ICheckerObject
    {
        /// <summary>
        /// Runs three independent checks, so one element can produce up to three entries.
        /// AllowedValues and ValueItemTarget are reported merely for being present, whatever their
        /// content. DefaultValue is reported only when its text fails the pattern chosen for the
        /// data type.
        /// </summary>
        protected virtual void CheckNonNumericDataTypes(XElement en, ref IList<string> errList)
        {
            XAttribute defaultValue = en.Attribute("DefaultValue");
            XAttribute allowedValues = en.Attribute("AllowedValues");
            XAttribute valueItemTarget = en.Attribute("ValueItemTarget");
            // The data type text selects the pattern below and is also inserted into every message
            // of this method.
            string dataType = Help.GetAttributeValueFromXElement(en, "DataType");
            if (allowedValues != null)
            {
                string msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_c"), dataType);
                string xpath = Help.GetXPath(en.Attribute("AllowedValues"));
                // The attribute, not the element, supplies the line and column, so the report
                // points at the offending attribute itself.
                IXmlLineInfo li = (IXmlLineInfo)en.Attribute("AllowedValues");
                Store.CreateAndAnnounceReport(ReportType_0X00010022, li.LineNumber, li.LinePosition, msg,
                    xpath, ReportCategories.TypeSpecific,
                    "0x00010022_c");
                // The "w" prefix and the "_c" code mark this entry as the warning for
                // AllowedValues on a non-numeric type.
                errList.Add("w0x00010022_c" + msg);

            }
            
            // Same warning pattern as above, for a ValueItemTarget reference, with code "_d".
            if (valueItemTarget != null)
            {
                string msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_d"), dataType);
                string xpath = Help.GetXPath(en.Attribute("ValueItemTarget"));
                IXmlLineInfo li = (IXmlLineInfo)en.Attribute("ValueItemTarget");
                Store.CreateAndAnnounceReport(ReportType_0X00010022, li.LineNumber, li.LinePosition, msg,
                    xpath, ReportCategories.TypeSpecific,
                    "0x00010022_d");
                errList.Add("w0x00010022_d" + msg);
            }

            // Without a DefaultValue there is nothing to match and the method ends after the
            // presence warnings.
            if (defaultValue != null)
            {
                string sdefaultValue = defaultValue.Value;
                // If the data type matches no case, the pattern stays empty; an empty pattern
                // matches every input, so no report is made for that type.
                string regexPattern = "";
                switch (dataType)
                {
                    case "Date":
                    case "TimeOfDay with date indication":
                        // Accepts four digits, dash, two digits, dash, two digits, optionally
                        // followed by T, hh:mm:ss and one to three fraction digits.
                        regexPattern = @"^\d{4}-\d{2}-\d{2}(T\d{2}:\d{2}:\d{2}(\.\d{1,3})?)?$";
                        break;
                    case "TimeOfDay without date indication":
                        // Only the time part, hh:mm:ss with an optional fraction of one to three
                        // digits; any date prefix fails.
                        regexPattern = @"^\d{2}:\d{2}:\d{2}(\.\d{1,3})?$";
                        break;
                    case "TimeDifference with date indication":
                        // A duration such as "P3DT4H5M6.5S". Every part is optional, so "P" and
                        // "PT" alone also match.
                        regexPattern = @"^P(\d+D)?(T(\d+H)?(\d+M)?(\d+(\.\d{1,3})?S)?)?$";
                        break;
                    case "TimeDifference without date indication":
                        // Same duration form without the day part and without the T separator,
                        // e.g. "P4H5M6S".
                        regexPattern = @"^P(\d+H)?(\d+M)?(\d+(\.\d{1,3})?S)?$";
                        break;
                    case "NetworkTime":
                        // Like Date, but the fraction may have up to nine digits.
                        regexPattern = @"^\d{4}-\d{2}-\d{2}(T\d{2}:\d{2}:\d{2}(\.\d{1,9})?)?$";
                        break;
                    case "NetworkTimeDifference":
                        // A duration with an optional leading minus and up to nine fraction
                        // digits, e.g. "-PT1.000000001S".
                        regexPattern = @"^-?P(\d+D)?(T(\d+H)?(\d+M)?(\d+(\.\d{1,9})?S)?)?$";
                        break;
                    case "VisibleString":
                    case "UnicodeString8":
                    case "61131_WSTRING":
                    case "61131_STRING":
                        // ".*" matches any text, so string types never raise the DefaultValue
                        // warning.
                        regexPattern = @".*";
                        break;
                    case "OctetString":
                        // A comma-separated list of at least one byte, each written as 0x and
                        // exactly two hex digits, with no spaces, e.g. "0x01,0xAF".
                        regexPattern = @"^(0x[0-9a-fA-F][0-9a-fA-F],)*0x[0-9a-fA-F][0-9a-fA-F]$";
                        break;
                    case "Boolean":
                        // Matching is case-sensitive, so "True" or "FALSE" fails.
                        regexPattern = @"^(true|false)$";
                        break;
                    case "V2":
                        // Exactly sixteen booleans: fifteen each followed by a comma, then a last
                        // one without a comma.
                        regexPattern = @"^((true|false),){15}(true|false)$";
                        break;
                    case "L2":
                        // Exactly four unsigned decimal numbers, e.g. "1,2,3,4"; three or five
                        // numbers fail.
                        regexPattern = @"^(\d+,){3}\d+$";
                        break;
                    case "Unsigned8+Unsigned8":
                        // A decimal number, a comma, and one hex byte, e.g. "5,0x0A".
                        regexPattern = @"^\d+,0x[0-9a-fA-F][0-9a-fA-F]$";
                        break;
                    case "Float32+Unsigned8":
                        // An optionally negative decimal with optional fraction and exponent, then
                        // a hex byte, e.g. "-1.5e-3,0x00".
                        regexPattern = @"^-?\d+(\.\d+)?([eE]-?\d+)?,0x[0-9a-fA-F][0-9a-fA-F]$";
                        break;
                    case "OctetString2+Unsigned8":
                        // Exactly three hex bytes separated by commas.
                        regexPattern = @"^0x[0-9a-fA-F][0-9a-fA-F],0x[0-9a-fA-F][0-9a-fA-F],0x[0-9a-fA-F][0-9a-fA-F]$";
                        break;
                    case "Unsigned16_S":
                    case "Unsigned8_S":
                        // An unsigned decimal followed by exactly one letter from B, S, U or G,
                        // e.g. "12B".
                        regexPattern = @"^\d+[BSUG]$";
                        break;
                    case "Integer16_S":
                        // Same as the unsigned form, but a leading minus is allowed, e.g. "-7U".
                        regexPattern = @"^-?\d+[BSUG]$";
                        break;
                    case "OctetString_S":
                        // Each byte is followed by exactly eight letters from B, S, U, G, e.g.
                        // "0x01BBBBBBBB,0x02SSSSSSSS".
                        regexPattern = @"^(0x[0-9a-fA-F][0-9a-fA-F][BSUG]{8},)*0x[0-9a-fA-F][0-9a-fA-F][BSUG]{8}$";
                        break;
                    case "TimeStamp":
                        // The pattern is anchored only at the start. The value must begin with G,
                        // L or A, then digits and an optional fraction of up to nine digits; text
                        // after that is not examined.
                        regexPattern = @"^[GLA]\d+(\.\d{1,9})?";
                        break;
                    case "TimeStampDifference":
                    case "TimeStampDifferenceShort":
                        // An optionally negative decimal with up to nine fraction digits, e.g.
                        // "-12.5".
                        regexPattern = @"^-?\d+(\.\d{1,9})?$";
                        break;

                }
                
                // No RegexOptions are given, so matching uses default case-sensitive rules against
                // the whole attribute text.
                Match match_DefaultValue = Regex.Match(sdefaultValue, regexPattern);
                if (!match_DefaultValue.Success)
                {
                    // Reported with the "_e" code at the DefaultValue attribute position.
                    string msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_e"), dataType);
                    string xpath = Help.GetXPath(en.Attribute("DefaultValue"));
                    IXmlLineInfo li = (IXmlLineInfo)en.Attribute("DefaultValue");
                    Store.CreateAndAnnounceReport(ReportType_0X00010022, li.LineNumber, li.LinePosition, msg,
                        xpath, ReportCategories.TypeSpecific,
                        "0x00010022_e");
                    errList.Add("w0x00010022_e" + msg);
                }
            }

        }

        /// <summary>
        /// Turns a failed parse into an error. sdefaultValue is the raw text and defaultvalue is
        /// what Help.GetValueByDataType returned for it. A null sdefaultValue means the attribute
        /// is absent, so nothing is checked. A null defaultvalue with text present means the text
        /// is not valid for the type.
        /// </summary>
        protected virtual void CheckDefaultValueAgainstDataType(XElement en, string sdefaultValue, object defaultvalue, string sdatatype, uint bitlength, ref IList<string> errList)
        {
            if (sdefaultValue != null)
            {
                if (defaultvalue == null)
                {
                    string msg = "";
                    string xpath = Help.GetXPath(en.Attribute("DefaultValue"));
                    IXmlLineInfo li = (IXmlLineInfo)en.Attribute("DefaultValue");

                    // Validity of a BitArea value depends on its width, so that message also
                    // carries the bit length; all other types use the shorter "_3" message.
                    if (sdatatype == "BitArea")
                    {
                        msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_2"), sdefaultValue, sdatatype, bitlength);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                            xpath, ReportCategories.TypeSpecific,
                            "0x00010022_2");
                        errList.Add("e0x00010022_2" + msg);
                    }
                    else
                    {
                        msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_3"), sdefaultValue, sdatatype);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                            xpath, ReportCategories.TypeSpecific,
                            "0x00010022_3");
                        errList.Add("e0x00010022_3" + msg);
                    }
                }
            }
        }

        /// <summary>
        /// Fills nlcontent with the parsed Content values of every Assign under the referenced
        /// value item and sorts them ascending. CheckDefaultValueAgainstAssignContentInt64 and
        /// CheckAllowedValuesAgainstAssignContentInt64 read the list afterwards. The latter's merge
        /// scan depends on that ascending order.
        /// </summary>
        protected virtual void CheckAssignContentAgainstDataTypeInt64(XElement en, string svaluegsdid, string sdatatype, uint bitlength, ref List<long> nlcontent, ref IList<string> errList)
        {
            bool hasInvalidCharacters = false;
            // A null or empty target leaves nlcontent empty, and the later assign checks skip
            // themselves when the list is empty.
            if (!string.IsNullOrEmpty(svaluegsdid))
            {
                XElement valueItemElement;
                // An ID not present in ValueItems yields null and the method returns quietly,
                // leaving nlcontent empty; this method does not report the missing value item.
                ValueItems.TryGetValue(svaluegsdid, out valueItemElement);
                if (valueItemElement == null)
                {
                    return;
                }

                //AssignElements which are related with ValueItem
                var assignElements = valueItemElement.XPathEvaluate("./gsddef:Assignments/gsddef:Assign/@Content", Nsmgr);
                foreach (XAttribute assign_content in (IEnumerable)assignElements)
                {
                    // hasInvalidCharacters is overwritten by each call, so it always describes the
                    // current Content value.
                    object assign_content_value = Help.GetValueByDataType(assign_content.Value, sdatatype, bitlength, out hasInvalidCharacters);
                    if (assign_content_value == null)
                    {
                        // For Bit and BitArea, a value rejected because of invalid characters is
                        // skipped without a report and without being added to nlcontent.
                        if (hasInvalidCharacters && (sdatatype == "BitArea" || sdatatype == "Bit"))
                        {
                            continue;
                        }
                        else
                        {
                            string msg = "";
                            // The position reported is that of the Content attribute inside the
                            // value item, not of the element being checked.
                            string xpath = Help.GetXPath(assign_content);
                            IXmlLineInfo li = (IXmlLineInfo)assign_content;
                            if (sdatatype == "BitArea")
                            {
                                msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_6"), new object[] { svaluegsdid, assign_content.Value, sdatatype, bitlength });
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.TypeSpecific,
                                    "0x00010022_6");
                                errList.Add("e0x00010022_6" + msg);
                            }
                            else
                            {
                                msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_7"), svaluegsdid, assign_content.Value, sdatatype);
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.TypeSpecific,
                                    "0x00010022_7");
                                errList.Add("e0x00010022_7" + msg);
                            }
                        }
                    }
                    else
                    {
                        // Only values that parsed are collected, so an invalid Content cannot
                        // later count as a match for the default or for an allowed value.
                        nlcontent.Add(Convert.ToInt64(assign_content_value, CultureInfo.InvariantCulture));
                    }
                }

                // Sorting happens once after all values are added; duplicates are kept.
                nlcontent.Sort();
            }
        }


        /// <summary>
        /// Mirrors CheckAssignContentAgainstDataTypeInt64, storing ulong values;
        /// CheckNumericDataTypes uses it for every data type outside the signed list.
        /// </summary>
        protected virtual void CheckAssignContentAgainstDataTypeUInt64(XElement en, string svaluegsdid, string sdatatype, uint bitlength, ref List<ulong> nlcontent, ref IList<string> errList)
        {
            bool hasInvalidCharacters = false;
            if (!string.IsNullOrEmpty(svaluegsdid))
            {
                XElement valueItemElement;
                ValueItems.TryGetValue(svaluegsdid, out valueItemElement);
                if (valueItemElement == null)
                {
                    return;
                }

                //AssignElements which are related with ValueItem
                var assignElements = valueItemElement.XPathEvaluate("./gsddef:Assignments/gsddef:Assign/@Content", Nsmgr);
                foreach (XAttribute assign_content in (IEnumerable) assignElements)
                {
                    object assign_content_value = Help.GetValueByDataType(assign_content.Value, sdatatype, bitlength, out hasInvalidCharacters);
                    if (assign_content_value == null)
                    {
                        if (hasInvalidCharacters && (sdatatype == "BitArea" || sdatatype == "Bit"))
                        {
                            continue;
                        }
                        else
                        {
                            string msg = "";
                            string xpath = Help.GetXPath(assign_content);
                            IXmlLineInfo li = (IXmlLineInfo)assign_content;
                            if (sdatatype == "BitArea")
                            {
                                msg = string.Format(Help.GetMessageString("M_0x00010022_6"), new object[] { svaluegsdid, assign_content.Value, sdatatype, bitlength });
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.TypeSpecific,
                                    "0x00010022_6");
                                errList.Add("e0x00010022_6" + msg);
                            }
                            else
                            {
                                msg = string.Format(Help.GetMessageString("M_0x00010022_7"), svaluegsdid, assign_content.Value, sdatatype);
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.TypeSpecific,
                                    "0x00010022_7");
                                errList.Add("e0x00010022_7" + msg);
                            }
                        }
                    }
                    else
                    {
                        nlcontent.Add(Convert.ToUInt64(assign_content_value));
                    }
                }
                nlcontent.Sort();
            }
        }

        /// <summary>
        /// Checks that each AllowedValues range endpoint is itself a valid value for the type and
        /// bit length. Each endpoint is turned back into text with XmlConvert.ToString and parsed
        /// again through Help.GetValueByDataType. When From fails, To is not examined for that
        /// range, so each range yields at most one error.
        /// </summary>
        protected virtual void CheckAllowedValuesAgainstDataTypeInt64(XElement en, List<ValueListHelper.Int64ValueRangeT> allowedValueList, string sdatatype, uint bitlength, ref IList<string> errList)
        {
            // li is only dereferenced inside the loop, that is, when at least one range exists to
            // report about.
            IXmlLineInfo li = (IXmlLineInfo)en.Attribute("AllowedValues");
            bool hasInvalidCharacters = false;
            for (int i = 0; i < allowedValueList.Count; i++)
            {
                object from = Help.GetValueByDataType(XmlConvert.ToString(allowedValueList[i].From), sdatatype, bitlength, out hasInvalidCharacters);
                if (from == null)
                {
                    string msg = "";
                    string xpath = Help.GetXPath(en.Attribute("AllowedValues"));
                    if (sdatatype == "BitArea")
                    {
                        msg = string.Format(Help.GetMessageString("M_0x00010022_4"), XmlConvert.ToString(allowedValueList[i].From), sdatatype, bitlength);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                            xpath, ReportCategories.TypeSpecific,
                            "0x00010022_4");
                        errList.Add("e0x00010022_4" + msg);
                    }
                    else
                    {
                        msg = string.Format(Help.GetMessageString("M_0x00010022_5"), XmlConvert.ToString(allowedValueList[i].From), sdatatype);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                            xpath, ReportCategories.TypeSpecific,
                            "0x00010022_5");
                        errList.Add("e0x00010022_5" + msg);
                    }
                }
                else
                {
                    // A single value such as "5" is held as the range 5..5, and its endpoint is
                    // checked only once through From.
                    if (!(allowedValueList[i].From == allowedValueList[i].To))
                    {
                        // Same reporting as for From, but the message names the To endpoint.
                        object to = Help.GetValueByDataType(XmlConvert.ToString(allowedValueList[i].To), sdatatype, bitlength, out hasInvalidCharacters);
                        if (to == null)
                        {
                            string msg = "";
                            string xpath = Help.GetXPath(en.Attribute("AllowedValues"));
                            if (sdatatype == "BitArea")
                            {
                                msg = string.Format(Help.GetMessageString("M_0x00010022_4"), XmlConvert.ToString(allowedValueList[i].To), sdatatype, bitlength);
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.TypeSpecific,
                                    "0x00010022_4");
                                errList.Add("e0x00010022_4" + msg);
                            }
                            else
                            {
                                msg = string.Format(Help.GetMessageString("M_0x00010022_5"), XmlConvert.ToString(allowedValueList[i].To), sdatatype);
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.TypeSpecific,
                                    "0x00010022_5");
                                errList.Add("e0x00010022_5" + msg);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsigned counterpart of CheckAllowedValuesAgainstDataTypeInt64, with the same order:
        /// From first, and To only when From parsed and differs from it.
        /// </summary>
        protected virtual void CheckAllowedValuesAgainstDataTypeUInt64(XElement en, List<ValueListHelper.UInt64ValueRangeT> allowedValueList, string sdatatype, uint bitlength, ref IList<string> errList)
        {
            IXmlLineInfo li = (IXmlLineInfo)en.Attribute("AllowedValues");
            bool hasInvalidCharacters = false;
            for (int i = 0; i < allowedValueList.Count; i++)
            {
                object from = Help.GetValueByDataType(XmlConvert.ToString(allowedValueList[i].From), sdatatype, bitlength, out hasInvalidCharacters);
                if (from == null)
                {
                    string msg = "";
                    string xpath = Help.GetXPath(en.Attribute("AllowedValues"));
                    if (sdatatype == "BitArea")
                    {
                        msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_4"), XmlConvert.ToString(allowedValueList[i].From), sdatatype, bitlength);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                            xpath, ReportCategories.TypeSpecific,
                            "0x00010022_4");
                        errList.Add("e0x00010022_4" + msg);
                    }
                    else
                    {
                        msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_5"), XmlConvert.ToString(allowedValueList[i].From), sdatatype);
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                            xpath, ReportCategories.TypeSpecific,
                            "0x00010022_5");
                        errList.Add("e0x00010022_5" + msg);
                    }
                }
                else
                {
                    if (!(allowedValueList[i].From == allowedValueList[i].To))
                    {
                        object to = Help.GetValueByDataType(XmlConvert.ToString(allowedValueList[i].To), sdatatype, bitlength, out hasInvalidCharacters);
                        if (to == null)
                        {
                            string msg = "";
                            string xpath = Help.GetXPath(en.Attribute("AllowedValues"));
                            if (sdatatype == "BitArea")
                            {
                                msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_4"), XmlConvert.ToString(allowedValueList[i].To), sdatatype, bitlength);
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.TypeSpecific,
                                    "0x00010022_4");
                                errList.Add("e0x00010022_4" + msg);
                            }
                            else
                            {
                                msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_5"), XmlConvert.ToString(allowedValueList[i].To), sdatatype);
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.TypeSpecific,
                                    "0x00010022_5");
                                errList.Add("e0x00010022_5" + msg);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When a default parsed and the value item supplied at least one valid Content, the
        /// default must equal one of those contents. An empty list, whether from no target, an
        /// unknown target or every value skipped, disables the check.
        /// </summary>
        protected virtual void CheckDefaultValueAgainstAssignContentInt64(XElement en, string sdefaultvalue, object defaultvalue, List<long> nlcontent, ref IList<string> errList)
        {
            if (defaultvalue != null)
            {
                if (nlcontent.Count > 0)
                {
                    // Contains is a linear search over the sorted list; the default is converted
                    // to long to compare with the stored values.
                    if (!(nlcontent.Contains(Convert.ToInt64(defaultvalue, CultureInfo.InvariantCulture))))
                    {
                        string msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_8"), sdefaultvalue);
                        string xpath = Help.GetXPath(en.Attribute("DefaultValue"));
                        IXmlLineInfo li = (IXmlLineInfo)en.Attribute("DefaultValue");
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                            xpath, ReportCategories.TypeSpecific,
                            "0x00010022_8");
                        errList.Add("e0x00010022_8" + msg);
                    }
                }
            }
        }
        /// <summary>
        /// Unsigned counterpart: the default must be among the collected ulong Content values when
        /// there are any.
        /// </summary>
        protected virtual void CheckDefaultValueAgainstAssignContentUInt64(XElement en, string sdefaultvalue, object defaultvalue, List<ulong> nlcontent, ref IList<string> errList)
        {
            if (defaultvalue != null)
            {
                if (nlcontent.Count > 0)
                {
                    if (!(nlcontent.Contains(Convert.ToUInt64(defaultvalue))))
                    {
                        string msg = string.Format(Help.GetMessageString("M_0x00010022_8"), sdefaultvalue);
                        string xpath = Help.GetXPath(en.Attribute("DefaultValue"));
                        IXmlLineInfo li = (IXmlLineInfo)en.Attribute("DefaultValue");
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                            xpath, ReportCategories.TypeSpecific,
                            "0x00010022_8");
                        errList.Add("e0x00010022_8" + msg);
                    }
                }
            }
        }

        /// <summary>
        /// Requires every integer in every allowed range to appear among the sorted Content values,
        /// reporting at most one missing value per range. A single cursor (index, content) walks
        /// nlcontent like a merge and is never reset between ranges. A later range whose values lie
        /// below the cursor is reported as missing, so the scan presumes ranges in ascending order.
        /// Each range takes at most one step per distinct content value plus one, however wide it
        /// is.
        /// </summary>
        protected virtual void CheckAllowedValuesAgainstAssignContentInt64(XElement en, List<ValueListHelper.Int64ValueRangeT> allowedValueList, List<long> nlcontent, ref IList<string> errList)
        {
            if (nlcontent.Count > 0)
            {
                IXmlLineInfo li = (IXmlLineInfo)en.Attribute("AllowedValues");

                int index = 0;
                // Safe only because of the Count check above; content starts at the smallest
                // Content value.
                long content = nlcontent[index];
                for (int r = 0; r < allowedValueList.Count; r++)
                {
                    long i = allowedValueList[r].From;
                    // Inclusive range walk: i runs from From up to and including To until a value
                    // is missing.
                    while (!(i > allowedValueList[r].To))
                    {
                        bool fnd = false;
                        // Advances the cursor past contents smaller than i and stops on equality
                        // without moving, so duplicates and the next i still see the same content.
                        // Example with contents [1,2,4] and range 1..4: 1 and 2 are found; for 3
                        // the cursor moves to 4, 4 <= 3 fails, fnd stays false and 3 is reported.
                        while (content <= i && index < nlcontent.Count)
                        {
                            if (i == content)
                            {
                                fnd = true;
                                break;
                            }
                            index++;
                            // When the cursor runs off the end, content keeps the last value and
                            // the loop condition on index ends the scan for every later i.
                            if (index < nlcontent.Count)
                                content = nlcontent[index];
                        }
                        if (!fnd)
                        {
                            // A real range gets message "_f" in the PlugRules category naming the
                            // value and both bounds; a single value gets "_9" in TypeSpecific.
                            if (!(allowedValueList[r].From == allowedValueList[r].To))
                            {
                                string msg = string.Format(Help.GetMessageString("M_0x00010022_f"), i, allowedValueList[r].From, allowedValueList[r].To);
                                string xpath = Help.GetXPath(en.Attribute("AllowedValues"));
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.PlugRules,
                                    "0x00010022_f");
                                errList.Add("e0x00010022_f" + msg);
                            }
                            else
                            {
                                string msg = string.Format(Help.GetMessageString("M_0x00010022_9"), i);
                                string xpath = Help.GetXPath(en.Attribute("AllowedValues"));
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.TypeSpecific,
                                    "0x00010022_9");
                                errList.Add("e0x00010022_9" + msg);
                            }
                            // Only the first missing value of a range is reported; the scan then
                            // moves on to the next range.
                            break;
                        }
                        i++;
                    }
                }
            }
        }
        /// <summary>
        /// Unsigned counterpart of the merge scan above, with the same shared cursor, the same
        /// ascending-order assumption and the same one report per range.
        /// </summary>
        protected virtual void CheckAllowedValuesAgainstAssignContentUInt64(XElement en, List<ValueListHelper.UInt64ValueRangeT> allowedValueList, List<ulong> nlcontent, ref IList<string> errList)
        {
            if (nlcontent.Count > 0)
            {
                IXmlLineInfo li = (IXmlLineInfo)en.Attribute("AllowedValues");

                int index = 0;
                ulong content = nlcontent[index];
                for (int r = 0; r < allowedValueList.Count; r++)
                {
                    ulong i = allowedValueList[r].From;
                    while (!(i > allowedValueList[r].To))
                    {
                        bool fnd = false;
                        while (content <= i && index < nlcontent.Count)
                        {
                            if (i == content)
                            {
                                fnd = true;
                                break;
                            }
                            index++;
                            if (index < nlcontent.Count)
                                content = nlcontent[index];
                        }
                        if (!fnd)
                        {
                            if (!(allowedValueList[r].From == allowedValueList[r].To))
                            {
                                string msg = string.Format(Help.GetMessageString("M_0x00010022_f"), i, allowedValueList[r].From, allowedValueList[r].To);
                                string xpath = Help.GetXPath(en.Attribute("AllowedValues"));
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.PlugRules,
                                    "0x00010022_f");
                                errList.Add("e0x00010022_f" + msg);
                            }
                            else
                            {
                                string msg = string.Format(Help.GetMessageString("M_0x00010022_9"), i);
                                string xpath = Help.GetXPath(en.Attribute("AllowedValues"));
                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                                    xpath, ReportCategories.TypeSpecific,
                                    "0x00010022_9");
                                errList.Add("e0x00010022_9" + msg);
                            }
                            break;
                        }
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Requires a parsed default to lie in at least one inclusive AllowedValues range. Example
        /// with ranges 0..3 and 10..10: a default of 10 is found in the second range, while 5 is
        /// reported with code "_a". The message quotes the raw AllowedValues text rather than the
        /// normalized ranges.
        /// </summary>
        protected virtual void CheckDefaultValueAgainstAllowedValuesInt64(XElement en, string sdefaultvalue, object defaultvalue, List<ValueListHelper.Int64ValueRangeT> allowedValueList, ref IList<string> errList)
        {
            if (defaultvalue != null)
            {
                if (allowedValueList.Count > 0)
                {
                    bool found = false;
                    for (int i = 0; i < allowedValueList.Count; i++)
                    {
                        long from = allowedValueList[i].From;
                        long to = allowedValueList[i].To;

                        // Both bounds are inclusive, so a default equal to From or To counts as
                        // allowed.
                        if (Convert.ToInt64(defaultvalue, CultureInfo.InvariantCulture) >= from && Convert.ToInt64(defaultvalue, CultureInfo.InvariantCulture) <= to)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        string msg = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010022_a"), sdefaultvalue, Help.GetAttributeValueFromXElement(en, "AllowedValues"));
                        string xpath = Help.GetXPath(en.Attribute("DefaultValue"));
                        IXmlLineInfo li = (IXmlLineInfo)en.Attribute("DefaultValue");
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                            xpath, ReportCategories.TypeSpecific,
                            "0x00010022_a");
                        errList.Add("e0x00010022_a" + msg);
                    }
                }
            }
        }
        /// <summary>
        /// Unsigned counterpart: the default must fall inside at least one inclusive range when a
        /// default parsed and the list is not empty.
        /// </summary>
        protected virtual void CheckDefaultValueAgainstAllowedValuesUInt64(XElement en, string sdefaultvalue, object defaultvalue, List<ValueListHelper.UInt64ValueRangeT> allowedValueList, ref IList<string> errList)
        {
            if (defaultvalue != null)
            {
                if (allowedValueList.Count > 0)
                {
                    bool found = false;
                    for (int i = 0; i < allowedValueList.Count; i++)
                    {
                        ulong from = allowedValueList[i].From;
                        ulong to = allowedValueList[i].To;

                        if (Convert.ToUInt64(defaultvalue) >= from && Convert.ToUInt64(defaultvalue) <= to)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        string msg = string.Format(Help.GetMessageString("M_0x00010022_a"), sdefaultvalue, Help.GetAttributeValueFromXElement(en, "AllowedValues"));
                        string xpath = Help.GetXPath(en.Attribute("DefaultValue"));
                        IXmlLineInfo li = (IXmlLineInfo)en.Attribute("DefaultValue");
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, msg,
                            xpath, ReportCategories.TypeSpecific,
                            "0x00010022_a");
                        errList.Add("e0x00010022_a" + msg);
                    }
                }
            }
        }

        /// <summary>
        /// Parses BitLength and DefaultValue once, then runs six checks whose order matters. The
        /// assign-content check must come before the two checks that read avalues, or those see an
        /// empty list and silently skip.
        /// </summary>
        protected virtual void CheckNumericDataTypes(XElement en, ref IList<string> errList)
        {
            string dataType = Help.GetAttributeValueFromXElement(en, "DataType");
            string valueItemTarget = Help.GetAttributeValueFromXElement(en, "ValueItemTarget");
            // Without a BitLength attribute, or with an empty one, a width of 1 is passed to every
            // parse below.
            uint bitLength = 1;
            string bl = Help.GetAttributeValueFromXElement(en, "BitLength");
            if (!string.IsNullOrEmpty(bl))
                bitLength = XmlConvert.ToUInt32(bl);
            bool hasInvalidCharacters = false;
            XAttribute defaultValue = en.Attribute("DefaultValue");
            string sdefaultValue = null;
            object defaultvalue = null;
            if (defaultValue != null)
            {
                sdefaultValue = defaultValue.Value;
                // A null result means the text is not valid for the type.
                // CheckDefaultValueAgainstDataType reports it, and the comparison checks skip it
                // because they require a non-null value.
                defaultvalue = Help.GetValueByDataType(sdefaultValue, dataType, bitLength, out hasInvalidCharacters);
            }

            // The listed signed and N/X types are held as long; every other type, including Bit
            // and BitArea, is held as ulong.
            switch (dataType)
            {
                case "Integer8":
                case "Integer16":
                case "N2":
                case "X2":
                case "Integer32":
                case "N4":
                case "X4":
                case "Integer64":
                    {
                        // The attribute may be null when AllowedValues is absent; the normalized
                        // list feeds the three checks that take alValue.
                        var alValue = ValueListHelper.NormalizeValueListInt64(en.Attribute("AllowedValues"), Store);
                        var avalues = new List<long>();
                        CheckDefaultValueAgainstDataType(en, sdefaultValue, defaultvalue, dataType, bitLength, ref errList);
                        // Fills avalues; it must run before the two checks that compare against
                        // Content values.
                        CheckAssignContentAgainstDataTypeInt64(en, valueItemTarget, dataType, bitLength, ref avalues, ref errList);
                        CheckAllowedValuesAgainstDataTypeInt64(en, alValue, dataType, bitLength, ref errList);
                        CheckDefaultValueAgainstAssignContentInt64(en, sdefaultValue, defaultvalue, avalues, ref errList);
                        CheckAllowedValuesAgainstAssignContentInt64(en, alValue, avalues, ref errList);
                        CheckDefaultValueAgainstAllowedValuesInt64(en, sdefaultValue, defaultvalue, alValue, ref errList);
                    }
                    break;
                default:
                    {
                        // Unsigned normalization of AllowedValues, passed to the three unsigned
                        // range checks below.
                        var alValue = ValueListHelper.NormalizeValueListUInt64(en.Attribute("AllowedValues"), Store);
                        var avalues = new List<ulong>();
                        CheckDefaultValueAgainstDataType(en, sdefaultValue, defaultvalue, dataType, bitLength, ref errList);
                        // Must precede the two assign-content comparisons, for the same reason as
                        // in the signed branch.
                        CheckAssignContentAgainstDataTypeUInt64(en, valueItemTarget, dataType, bitLength, ref avalues, ref errList);
                        CheckAllowedValuesAgainstDataTypeUInt64(en, alValue, dataType, bitLength, ref errList);
                        CheckDefaultValueAgainstAssignContentUInt64(en, sdefaultValue, defaultvalue, avalues, ref errList);
                        CheckAllowedValuesAgainstAssignContentUInt64(en, alValue, avalues, ref errList);
                        CheckDefaultValueAgainstAllowedValuesUInt64(en, sdefaultValue, defaultvalue, alValue, ref errList);
                    }
                    break;
            }
        }

        /// <summary>
        /// Entry point for one element. The listed text, time, string, bit-string and composite
        /// types take the pattern-based path. Any other DataType value, including whatever Help
        /// returns when the attribute is missing, takes the numeric path.
        /// </summary>
        protected virtual void CheckValuesAndDataTypes(XElement en, ref IList<string> errList)
        {
            string dataType = Help.GetAttributeValueFromXElement(en, "DataType");
            switch (dataType)
            {
                case "Date":
                case "TimeOfDay with date indication":
                case "TimeOfDay without date indication":
                case "TimeDifference with date indication":
                case "TimeDifference without date indication":
                case "NetworkTime":
                case "NetworkTimeDifference":
                case "VisibleString":
                case "OctetString":
                case "Boolean":
                case "V2":
                case "L2":
                case "Unsigned8+Unsigned8":
                case "Float32+Unsigned8":
                case "OctetString2+Unsigned8":
                case "Unsigned16_S":
                case "Integer16_S":
                case "Unsigned8_S":
                case "OctetString_S":
                case "TimeStamp":
                case "TimeStampDifference":
                case "TimeStampDifferenceShort":
                case "UnicodeString8":
                case "61131_STRING":
                case "61131_WSTRING":
                    CheckNonNumericDataTypes(en, ref errList);
                    break;

                default:
                    CheckNumericDataTypes(en, ref errList);
                    break;
            }
        }

    }
}
