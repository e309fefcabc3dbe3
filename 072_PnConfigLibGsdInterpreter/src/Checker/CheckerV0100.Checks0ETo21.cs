/*
 * Runs a set of checks over the GSD XML tree in Gsd and reports every violation through
 * Store.CreateAndAnnounceReport, giving a message text from Help.GetMessageString, the XPath of
 * the offending node and its line position. Each check first gathers candidate elements or
 * attributes and passes them by ref to Help.RemoveXElementsUnderEmbedded or
 * Help.RemoveXAttributesUnderEmbedded, which filters the sequence before it is scanned. Most
 * checks keep a list of values already seen, so that the first occurrence is stored and each later
 * equal value is reported. Findings are reported, not returned: every check that runs to the end
 * returns true, and only the plug check aborts, by throwing CheckerException. The checks share
 * Gsd, Nsmgr, NamespaceGsdDef, Store, SupportedGsdmlVersion and the ReportType fields, and they do
 * not depend on each other's order.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Linq;
using System;
using System.Collections;
using System.Text;
using System.Globalization;
using Utils;


namespace PnConfigLib.Gsd.Interpreter.Checker
{
    /// <summary>
    /// class Checker
    /// this class performs a number of validations of a gsd file
    /// based on the specification
    /// </summary>
    partial class CheckerV0100:ICheckerObject
    {
        #region CheckCn

        /// <summary>
        /// TC0x0001000E: Multiple equal values
        /// Two ValueItems in a GSD must not be defined with the same value
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X0001000E()
        {
            // Declared as non-generic IEnumerable, so the loop below casts each item to
            // XAttribute.
            IEnumerable l=null;
            var gsd = Gsd.Descendants(NamespaceGsdDef + "ValueItem");
            // The sequence is filtered in place, so the loop only sees the ValueItems that remain
            // after the filter.
            Help.RemoveXElementsUnderEmbedded(ref gsd, Nsmgr, Gsd);
            foreach (XElement xe in gsd)
            {
                // A new list for each ValueItem, so duplicates are only detected within one
                // ValueItem; the same value in two different ValueItems is not reported.
                IList<double> valueList = new List<double>();
                // Collects the Content attribute of every Assign directly under Assignments of
                // this ValueItem; an Assign without Content contributes nothing.
                l = xe.Elements(NamespaceGsdDef + "Assignments").Elements(NamespaceGsdDef + "Assign").Attributes("Content");
                foreach (XAttribute xa in l)
                {
                    double valueInGsd = 0;
                    try
                    {
                        // Values are compared as doubles, not as text, so for example Content="1"
                        // and Content="1.0" parse to the same number and the second one is
                        // reported.
                        valueInGsd = XmlConvert.ToDouble(xa.Value);
                    }
                    catch (OverflowException)
                    {
                        // A value that raises OverflowException is left out of both the comparison
                        // and the seen list.
                        continue;
                    }
                    // The first occurrence is kept and each later equal value is reported at its
                    // own position, so three equal values give two reports.
                    if (valueList.Contains(valueInGsd))
                    {
                        string err = Help.GetMessageString("M_0x0001000E_1");
                        string xPath = Help.GetXPath(xa);
                        IXmlLineInfo xi = xa;
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, err, xPath, ReportCategories.TypeSpecific, "0x0001000E_1");
                    }
                    else
                        valueList.Add(valueInGsd);
                }
            }
            // Always true; errors are delivered through Store, not through the return value.
            return true;
        }

        /// <summary>
        /// TC0x0001000F: Multiple equal texts
        /// Two ValueItems of a GSD must not reference texts with the same content
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X0001000F()
        {
            /*
             * The test case only checks for ValueItems and not also for ValueItems in a Teleservice GSD (TCA ValueItems)
             * */
            IEnumerable<XElement> gsd = Gsd.Descendants(NamespaceGsdDef + "ValueItem");
            // Same filtering as the Content check, applied to the ValueItem elements before
            // scanning.
            Help.RemoveXElementsUnderEmbedded(ref gsd, Nsmgr, Gsd);
            // The comparison works on the TextId attribute values themselves; the texts they point
            // to are not looked up.
            foreach (XElement xe in gsd)
            {
                // A separate list for each ValueItem, so equal TextIds in different ValueItems are
                // not reported.
                IList<string> valueList = new List<string>();
                IEnumerable<XAttribute> l = xe.Elements(NamespaceGsdDef + "Assignments").Elements(NamespaceGsdDef + "Assign").Attributes("TextId");
                foreach (XAttribute xa in l)
                {
                    // Help.CollapseWhitespace is applied both when comparing and when storing, so
                    // stored and incoming ids go through the same normalization before they are
                    // matched.
                    if ( valueList.Contains((Help.CollapseWhitespace(xa.Value))))
                    {
                        string err = Help.GetMessageString("M_0x0001000F_1");
                        string xPath = Help.GetXPath(xa);
                        IXmlLineInfo xi = xa;
                        // The report points at the repeated TextId attribute; the first occurrence
                        // is never reported.
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, err, xPath, ReportCategories.TypeSpecific, "0x0001000F_1");
                    }
                    else
                        valueList.Add((Help.CollapseWhitespace(xa.Value)));
                }
            }
            return true;
        }

        /// <summary>
        /// DC0x00010010: Multiple equal record data list indexes
        /// The profinet specific item RecordDataList within a GSD must have unique index values
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X00010010()
        {
            // Relative XPath that selects the Index attribute of every direct child of the
            // RecordDataList, whatever the child's element name.
            string xPath = "./*/@Index";
            // Each RecordDataList is checked on its own; equal Index values in different lists are
            // allowed.
            IEnumerable<XElement> gsd = Gsd.Descendants(NamespaceGsdDef + "RecordDataList");
            Help.RemoveXElementsUnderEmbedded(ref gsd, Nsmgr, Gsd);
            foreach (XElement xe in gsd)
            {
                List<ushort> indexList = new List<ushort>();
                // XPathEvaluate returns object; for this node-set expression it is a sequence of
                // attributes, hence the cast.
                IEnumerable l = (IEnumerable)(xe.XPathEvaluate(xPath, Nsmgr));

                foreach (XAttribute xa in l)
                {
                    // Index is parsed as an unsigned 16-bit value, so only 0 to 65535 parse; other
                    // text makes XmlConvert throw.
                    ushort indexInGsd = XmlConvert.ToUInt16(xa.Value);
                    // The first Index is stored and each repeat within the same list is reported
                    // at the repeated attribute.
                    if (indexList.Contains(indexInGsd))
                    {
                        string err = Help.GetMessageString("M_0x00010010_1");
                        string xpath = Help.GetXPath(xa);
                        IXmlLineInfo xi = xa;
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010010_1");
                    }
                    else
                    {
                        indexList.Add(indexInGsd);
                    }
                }
            }
            // Always true; duplicates are only reported.
            return true;
        }
        /// <summary>
        /// TC0x00010011: RecordDataList contains only ParameterRecordDataItems with
        /// TransferSequence attribute
        /// The profinet specific item RecordDataList within a GSD with os-parameters
        /// must only contain ParameterRecordDataItems with TransferSequence attribute
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X00010011()
        {
            // Holds the RecordDataLists that contain at least one item with a non-zero
            // TransferSequence; only these go through the checks in the second loop.
            IList<XElement> liste = new List<XElement>();
            IEnumerable<XElement> gsd = Gsd.Descendants(NamespaceGsdDef + "RecordDataList");
            Help.RemoveXElementsUnderEmbedded(ref gsd, Nsmgr, Gsd);
            // First pass: find the lists that use transfer sequencing at all.
            foreach (XElement xe in gsd)
            {
                //Filter
                IEnumerable<XElement> pari = from x in xe.Descendants()
                                             where x.Name.LocalName == "ParameterRecordDataItem" ||
                                                   x.Name.LocalName == "F_ParameterRecordDataItem"
                                             select x;
                //os-parameter?
                foreach (XElement pr in pari)
                {
                    // Items without a TransferSequence attribute do not mark the list, and neither
                    // do items whose value is 0.
                    XAttribute attr = pr.Attribute("TransferSequence");
                    if (attr == null)
                        continue;
                    // The item filter above matches on local name only, so ParameterRecordDataItem
                    // and F_ParameterRecordDataItem in any namespace count.
                    if (XmlConvert.ToUInt16(attr.Value) != 0)
                    {
                        // One non-zero value is enough to select the list, so the inner loop stops
                        // so the same list is not added twice.
                        liste.Add(xe);
                        //only on os-parameter sufficient
                        break;
                    }
                }
            }//firstForEach

            // Second pass: each selected list must number all of its items 1..n with no gaps and
            // no repeats.
            foreach (XElement xe in liste) //only parameterrecorddatalists containing os-parameters left
            {
                // Selects direct children of any element type that have no TransferSequence or
                // have it equal to 0; each such child is reported separately.
                string xPath = "./*[not(@TransferSequence) or @TransferSequence=0]";
                //check if all children have transfersequence attribute and TS value gt 0
                List<XElement> rdatalist = xe.XPathSelectElements(xPath, Nsmgr).ToList();

                //error if some parameterRecordDataItems have no TransferSequence attribute (or it is 0)
                foreach (XElement item in rdatalist)
                {
                    string err = Help.GetMessageString("M_0x00010011_1");
                    string xpath = Help.GetXPath(item);
                    IXmlLineInfo xi = item;
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010011_1");
                }

                // When any child was reported, the duplicate and completeness checks are skipped
                // for this list, because they assume every item carries a number.
                if (rdatalist.Count > 0)
                    continue;

                //Check if numbers are complete and no duplicates exist
                var xp = xe.Descendants().Attributes("TransferSequence").Where(x => (x.Parent.Name.LocalName == "ParameterRecordDataItem" ||
                    x.Parent.Name.LocalName == "F_ParameterRecordDataItem"));
                // tslist holds the TransferSequence attributes of the descendants whose element is
                // (F_)ParameterRecordDataItem; its count becomes n for the expected sequence.
                List<XAttribute> tslist = xp.Cast<XAttribute>().ToList();
                IList<ushort> valueList = new List<ushort>();
                // Set on any duplicate, so that a list with repeats does not also get the
                // completeness report.
                bool redoQuit = false;
                // Each repeated TransferSequence value is reported at its own attribute; the first
                // occurrence is kept.
                foreach (XAttribute xa in tslist)
                {
                    if (valueList.Contains(XmlConvert.ToUInt16(xa.Value)))
                    {
                        string err = Help.GetMessageString("M_0x00010011_2");
                        string xpath = Help.GetXPath(xa);
                        IXmlLineInfo xi = xa;
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010011_2");
                        redoQuit = true;
                    }
                    else
                        valueList.Add(XmlConvert.ToUInt16(xa.Value));
                }
                // With duplicates present the sequence cannot be 1..n, so the next check is
                // skipped for this list.
                if (redoQuit)
                    continue;

                //build normal list
                StringBuilder correctList = new StringBuilder();
                // Builds the expected text "1 2 ... n " with a trailing space, where n is the
                // number of TransferSequence attributes.
                for (uint i = 1; i <= tslist.Count; i++)
                    correctList.Append(i + " ");
                string correctString = correctList.ToString();

                //check if maxTS == maxIndex
                List<ushort> attrValues = new List<ushort>();
                foreach (XAttribute x in tslist)
                    attrValues.Add(XmlConvert.ToUInt16(x.Value));
                // Sorting makes the order of items in the file irrelevant; only the set of numbers
                // is compared.
                attrValues.Sort();

                // Joins the sorted values in exactly the same format as the expected text, so
                // string equality means the values are exactly 1..n.
                StringBuilder currentList = new StringBuilder();
                for (int i = 0; i < attrValues.Count; i++)
                    currentList.Append(attrValues[i] + " ");
                string currentString = currentList.ToString();

                // Example: values 3,1,2 give "1 2 3 " and pass; values 1,2,4 give "1 2 4 " against
                // "1 2 3 ", so the list element itself is reported.
                if (currentString != correctString)
                {
                    string err = Help.GetMessageString("M_0x00010011_3");
                    string xpath = Help.GetXPath(xe);
                    IXmlLineInfo xi = xe;
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010011_3");
                }
            }//firstForLoop

            // The result is always true; findings exist only as reports.
            bool res = true;
            return res;
        }
        /// <summary>
        /// TC0x00010012: Bit selection within not permitted data type (1) Version: V2.1
        /// Within input and output data only BitOffset or BitLength can be assigned to byte aligned data types.
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X00010012()
        {
            // then find all Ref elements 
            string s_xPath = "//gsddef:Ref[not(@DataType='Bit' or @DataType='BitArea') and @BitOffset!=0]";
       
            // Matches Ref elements whose DataType is neither Bit nor BitArea and whose BitOffset
            // is not 0; a Ref without BitOffset does not match, because comparing a missing
            // attribute yields false.
            IEnumerable<XElement> gsd = Gsd.XPathSelectElements(s_xPath, Nsmgr);
            // Matches are filtered like the other checks before any report is made.
            Help.RemoveXElementsUnderEmbedded(ref gsd, Nsmgr, Gsd);
            foreach (XElement xe in gsd)
            {
                // check Version
                if (Help.CheckSchemaVersion(xe, SupportedGsdmlVersion))
                {
                    // Reported only when Help.CheckSchemaVersion accepts the element for
                    // SupportedGsdmlVersion; other matches are passed over without a report.
                    string err = Help.GetMessageString("M_0x00010012_1");
                    string xpath = Help.GetXPath(xe);
                    IXmlLineInfo xi = xe;
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010012_1");
                }

            }
            // Always true.
            return true;
        }
        /// <summary>
        /// TC0x00010013: Bit selection of wrong data type V2.1
        /// Within input and output data only Ref elements with a data type Bit or DataType=BitArea 
        /// and minimum one but not more than 15 bits may carry a BitLength attribute.
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X00010013()
        {

            // First pass: BitArea Refs whose BitLength as a number is below 1 or above 15, for
            // example 0 or 16; a BitArea without BitLength gives NaN, which fails both comparisons
            // and so is not matched.
            string s_xPath = "//gsddef:Ref[@DataType='BitArea' and (number(@BitLength) < 1 or number(@BitLength) > 15)]";
            IEnumerable<XElement> gsd = Gsd.XPathSelectElements(s_xPath, Nsmgr);
            Help.RemoveXElementsUnderEmbedded(ref gsd, Nsmgr, Gsd);
            // Each match is reported only if Help.CheckSchemaVersion accepts it for
            // SupportedGsdmlVersion.
            foreach (XElement xe in gsd)
            {
                // check Version
                if (!(Help.CheckSchemaVersion(xe, SupportedGsdmlVersion)))
                    continue;

                string err = Help.GetMessageString("M_0x00010013_1");
                string xpath = Help.GetXPath(xe);
                IXmlLineInfo xi = xe;
                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010013_1");
            }

            // Second pass: any Ref that is not BitArea but carries a BitLength at all, including
            // DataType Bit, is a separate finding.
            s_xPath = "//gsddef:Ref[not(@DataType='BitArea') and @BitLength]";
            gsd = Gsd.XPathSelectElements(s_xPath, Nsmgr);
            Help.RemoveXElementsUnderEmbedded(ref gsd, Nsmgr, Gsd);
            foreach (XElement xe in gsd)
            {
                // check Version
                if (!(Help.CheckSchemaVersion(xe, SupportedGsdmlVersion)))
                    continue;

                string err = Help.GetMessageString("M_0x00010013_2");
                string xpath = Help.GetXPath(xe);
                IXmlLineInfo xi = xe;
                // The severity of this finding comes from ReportType_0X000100132, not the fixed
                // error type used for the range finding.
                Store.CreateAndAnnounceReport(ReportType_0X000100132, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010013_2");
            }
            // Always true.
            return true;
        }

        /// <summary>
        /// TC0x00010015: Negative ModuleIdentNumber values
        /// All attributes ModuleIdentNumber must be positive.
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X00010015()
        {
            // translate turns every hex digit except 0 into Y, so the filter keeps only elements
            // whose ModuleIdentNumber has no digit from 1 to 9 or A to F; for example "0" or
            // "0000" is selected, while "00000001" contains a Y and is not.
            IEnumerable<XElement> l =
                Gsd.XPathSelectElements("//*[@ModuleIdentNumber and not(contains(translate(@ModuleIdentNumber,'123456789ABCDEFabcdef','YYYYYYYYYYYYYYYYYYYYY'),'Y'))]",
                Nsmgr);

            // Any element type with a ModuleIdentNumber attribute is considered, then filtered.
            Help.RemoveXElementsUnderEmbedded(ref l, Nsmgr, Gsd);
            foreach (XElement xe in l)
            {
                string err = Help.GetMessageString("M_0x00010015_1");
                string xpath = Help.GetXPath(xe);
                IXmlLineInfo xi = xe;
                // Uses ReportType_0X00010015 for severity and the General category, unlike the
                // TypeSpecific category used elsewhere here.
                Store.CreateAndAnnounceReport(ReportType_0X00010015, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.General, "0x00010015_1");
            }
            return true;
        }

        /// <summary>
        /// TC0x00010016: Wrong connection for plug element
        /// The DeviceAccessPointItem (DAP) contains a PhysicalSlot on which a plug-able module is assigned. All existing slots within a DAP
        /// must contain modules out of the ModuleItemRefList
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X00010016()
        {
            // Starts true so that a document with no DeviceAccessPointItem passes.
            bool test = true;
            string s_xPath = "//gsddef:DeviceAccessPointItem";

            IEnumerable<XElement> l = Gsd.XPathSelectElements(s_xPath, Nsmgr);

            Help.RemoveXElementsUnderEmbedded(ref l, Nsmgr, Gsd);
            foreach (XElement xe in l)
            {
                // CheckPlugRuleAccessPoint does the actual slot and module check for each DAP and
                // reports its own findings; this loop only reacts to its result.
                test = CheckPlugRuleAccessPoint(xe);

                // A false result stops the whole check with CheckerException, so the value
                // returned below is true whenever it is reached.
                if (!test)
                    throw new CheckerException("Can't check DeviceAccessPointItem - Plug data consistency!");
            }
            return test;
        }

        /// <summary>
        /// TC0x00010017: Multiple GraphicItemRef elements with the same Type within one Graphics element
        /// </summary>
        protected virtual bool CheckCn_0X00010017()
        {
            // Each Graphics element is checked on its own; the same Type in different Graphics
            // elements is allowed.
            IEnumerable<XElement> l = Gsd.Descendants(NamespaceGsdDef + "Graphics");
            Help.RemoveXElementsUnderEmbedded(ref l, Nsmgr, Gsd);
            foreach (XElement xe in l)
            {
                // Seen Type values of the GraphicItemRef children of the current Graphics element.
                IList<string> types = new List<string>();
                IEnumerable<XElement> gsditemref = xe.Elements(NamespaceGsdDef + "GraphicItemRef");
                foreach (XElement xe2 in gsditemref)
                {
                    // A GraphicItemRef without a Type attribute is ignored.
                    XAttribute attr = xe2.Attribute("Type");
                    if (attr == null)
                        continue;
                    if (types.Contains(attr.Value))
                    {
                        // The message names the repeated Type; the report is placed at the
                        // Graphics element, so several repeats in one element give several reports
                        // at the same position.
                        string err = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010017_1"), attr.Value);
                        string xpath = Help.GetXPath(xe);
                        IXmlLineInfo xi = xe;
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010017_1");
                    }
                    else
                    {
                        types.Add(attr.Value);
                    }
                }
            } //foreach (XElement xe in l)
            // Always true.
            return true;
        }

        /// <summary>
        /// TC0x00010018: ActiveDefault ChannelError Code
        /// for all channel errors within a gsd the is a range definition between 0x0000000F-0x00007FFF
        /// and all values must be unique
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X00010018()
        {
            // A single list for the whole document, so each ErrorType must be unique across all
            // ChannelDiagItems, not only within one parent.
            List<uint> l_appVals = new List<uint>();

            IEnumerable<XAttribute> l = Gsd.Descendants(NamespaceGsdDef + "ChannelDiagItem").Attributes("ErrorType");
            // The attribute variant of the filter, applied to the ErrorType attributes directly.
            Help.RemoveXAttributesUnderEmbedded(ref l, Nsmgr, Gsd);
            foreach (XAttribute xa in l)
            {
                IXmlLineInfo xi = xa;

                // Parsed as unsigned 32-bit; text that is not a valid non-negative integer makes
                // XmlConvert throw.
                uint current = XmlConvert.ToUInt32(xa.Value);

                // The allowed range is 15 to 32767 inclusive; for example 14 or 32768 is reported,
                // with the value and both bounds in the message.
                if (current < 0x0000000F || current > 0x00007FFF)
                {
                    string txt = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010018_1"), current, 0x0000000F, 0x00007FFF);
                    string xpath = Help.GetXPath(xa);
                    // The severity of the range finding comes from ReportType_0X000100181.
                    Store.CreateAndAnnounceReport(ReportType_0X000100181, xi.LineNumber, xi.LinePosition, txt, xpath, ReportCategories.TypeSpecific, "0x00010018_1");
                }

                // Out-of-range values are still checked for duplicates, so one attribute can get
                // both reports.
                if (l_appVals.Contains(current))
                {
                    string txt = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010018_2"), current);
                    string xpath = Help.GetXPath(xa);
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, txt, xpath, ReportCategories.TypeSpecific, "0x00010018_2");
                }
                else
                    l_appVals.Add(current);

            } // foreach

            // Always true.
            return true;
        }

        /// <summary>
        /// TC0x00010019: ActiveDefault UserStructureIdentifier Value
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X00010019()
        {
            // Document-wide list, so each UserStructureIdentifier must be unique across all
            // UnitDiagTypeItems.
            IList<uint> l_appVals = new List<uint>();

            IEnumerable<XAttribute> l = Gsd.Descendants(NamespaceGsdDef + "UnitDiagTypeItem").Attributes("UserStructureIdentifier");
            Help.RemoveXAttributesUnderEmbedded(ref l, Nsmgr, Gsd);
            foreach (XAttribute xa in l)
            {
                uint current = XmlConvert.ToUInt32(xa.Value);
                IXmlLineInfo xi = xa;

                // current is unsigned, so only the upper bound 0x7FFF can trigger this report; for
                // example 32768 does and 32767 does not.
                if (current < 0 || current > 0x00007FFF)
                {
                    string txt = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010019_1"), current, 0, 0x00007FFFu);
                    string xpath = Help.GetXPath(xa);
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, txt, xpath, ReportCategories.TypeSpecific, "0x00010019_1");
                }

                // A value is checked for duplicates even if it was reported as out of range.
                if (l_appVals.Contains(current))
                {
                    string txt = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010019_2"), current);
                    string xpath = Help.GetXPath(xa);
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, txt, xpath, ReportCategories.TypeSpecific, "0x00010019_2");
                }
                else
                    l_appVals.Add(current);

            } // foreach

            // Always true.
            return true;
        } 
    

        /// <summary>
        /// TC0x00010020: Bit alignment of slot definitions within a module or submodule
        /// All bits within a module or submodule must have continuous sequence
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X00010020()
        {

            // Selects the parent of each Ref, that is every element with at least one Ref child;
            // as a node-set each parent appears once.
            string s_xPath = "//gsddef:Ref/..";

            IEnumerable<XElement> l = Gsd.XPathSelectElements(s_xPath, Nsmgr);
            Help.RemoveXElementsUnderEmbedded(ref l, Nsmgr, Gsd);
            foreach (XElement xe in l)
            {
                // Maps the start of each Ref, in bits, to its length in bits; the keys are sorted
                // so that ranges can be walked in order.
                SortedList s_list = new SortedList();
                string length = Help.GetAttributeValueFromXElement(xe, "Length");
                // -1 marks a parent without Length, which skips the size check at the end.
                int iLength = -1;
                if (!string.IsNullOrEmpty(length))
                    iLength = XmlConvert.ToInt32(length);

                IEnumerable<XElement> s_ref = xe.XPathSelectElements("./gsddef:Ref", Nsmgr);
                // The Ref children are filtered as well before their offsets are collected.
                Help.RemoveXElementsUnderEmbedded(ref s_ref, Nsmgr, Gsd);
                foreach (XElement xe2 in s_ref)
                {
                    uint byteOffset = 0;
                    uint bitOffset = 0;
                    uint totalOffset=0;
                    // Default of one bit, kept for Bit and for a BitArea without BitLength.
                    uint bitLength = 1;
                    string dataType = Help.GetAttributeValueFromXElement(xe2, "DataType");
                    if (dataType == "Bit" || dataType == "BitArea")
                    {
                        if (dataType == "BitArea")
                        {
                            string ba = Help.GetAttributeValueFromXElement(xe2, "BitLength");
                            if (!string.IsNullOrEmpty(ba))
                                bitLength = XmlConvert.ToUInt32(ba);
                        }
                    }
                    else
                    {
                        // Other data types take their width from
                        // Help.GetBitLengthFromDataItemType; a result of 0 falls through to the
                        // Length fallback below.
                        bitLength = Help.GetBitLengthFromDataItemType(dataType);
                    }

                    if (bitLength == 0)
                    {
                        // Falls back to the Ref's own Length in octets, for example Length=4 gives
                        // 32 bits; without Length the width stays 0.
                        string length2 = Help.GetAttributeValueFromXElement(xe2, "Length");
                        if (!string.IsNullOrEmpty(length2))
                            bitLength = XmlConvert.ToUInt32(length2) * 8; //use value in octet (Extended data types)
                    }

                    string s = Help.GetAttributeValueFromXElement(xe2, "ByteOffset");
                    if (!string.IsNullOrEmpty(s))
                    {
                        byteOffset = XmlConvert.ToUInt32(s);
                    }
                    string s2 = Help.GetAttributeValueFromXElement(xe2, "BitOffset");
                    if (!string.IsNullOrEmpty(s2))
                    {
                        // BitOffset is parsed as a signed 16-bit value and then cast to UInt16
                        // before it is widened into bitOffset.
                        bitOffset = (UInt16)XmlConvert.ToInt16(s2);
                    }
                    // Absolute bit position, for example ByteOffset=2 and BitOffset=3 give 19.
                    totalOffset = byteOffset * 8 + bitOffset;


                    // A second Ref at the same start position is reported, except under
                    // UnitDiagTypeItem or ProfileUnitDiagTypeItem, where shared offsets are
                    // accepted.
                    if (s_list.Contains(totalOffset))
                    {
                        if ((xe.Name.LocalName != "UnitDiagTypeItem") && (xe.Name.LocalName != "ProfileUnitDiagTypeItem"))
                        {
                            string err = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010020_1"), s, s2);
                            string xpath = Help.GetXPath(xe2);
                            IXmlLineInfo xi = xe2;
                            Store.CreateAndAnnounceReport(ReportType_0X00010020, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010020_1");
                        }
                        // The list stores boxed uint values, so the cast unboxes; the larger width
                        // at a shared start position is kept.
                        if ((uint)s_list[totalOffset] < bitLength)
                        {
                            s_list[totalOffset] = bitLength;
                        }
                    }
                    else
                    {
                        s_list.Add(totalOffset, bitLength);
                    }
                }
                // While walking the sorted starts, maxOffset holds the end of the previous key's
                // range, not the largest end seen so far.
                uint maxOffset = 0;
                foreach (uint u in s_list.Keys)
                {
                    // A start before the previous end means an overlap; for example 8 bits at 0
                    // end at 8, so a Ref starting at 4 is reported, again except under the two
                    // UnitDiag item types.
                    if (maxOffset > u)
                    {
                        if ((xe.Name.LocalName != "UnitDiagTypeItem") && (xe.Name.LocalName != "ProfileUnitDiagTypeItem"))
                        {
                            string err = Help.GetMessageString("M_0x00010020_2");
                            string xpath = Help.GetXPath(xe);
                            IXmlLineInfo xi = xe;
                            Store.CreateAndAnnounceReport(ReportType_0X00010020, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010020_2");
                        }
                    }

                    // The end of this range becomes the bound for the next key; after the loop it
                    // is the end of the last range.
                    maxOffset = u + (uint)s_list[u];
                }

                // Length is in bytes, so it is compared as Length*8 bits; for example Length=2
                // gives 16, and a last range ending at 17 is reported, with 17/8 = 2 in the
                // message due to integer division.
                if (iLength != -1 && (iLength * 8) < maxOffset )
                {
                    string txt = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010020_3"), length, maxOffset / 8);
                    string xpath = Help.GetXPath(xe.Attribute("Length"));
                    IXmlLineInfo xi = xe.Attribute("Length");
                    // Reported as a minor error at the Length attribute, unlike the other findings
                    // of this check.
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtMinorError, xi.LineNumber, xi.LinePosition, txt, xpath, ReportCategories.TypeSpecific, "0x00010020_3");
                }
            }
            // Always true.
            return true;
        }

        /// <summary>
        /// TC0x00010021: Initial values must be defined consistently
        /// if there are multiple consts within a module they must be defined consistent
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckCn_0X00010021()
        {
            // Every element with at least one direct Const child, whatever its own element name.
            IEnumerable<XElement> l = (from x in Gsd.Descendants()
                                       where x.Elements(NamespaceGsdDef + "Const").ToList().Count > 0
                                       select x);
            Help.RemoveXElementsUnderEmbedded(ref l, Nsmgr, Gsd);

            foreach (XElement xe in l)
            {
                string length = Help.GetAttributeValueFromXElement(xe, "Length");
                // The parent's Length in bytes, against which the Const ranges are measured at the
                // end.
                uint iLength = Convert.ToUInt32(length, CultureInfo.InvariantCulture);

                // Maps each Const ByteOffset to the number of bytes in its Data.
                SortedList s_list = new SortedList();

                IEnumerable<XElement> IEnum_consts = xe.Elements(NamespaceGsdDef + "Const");
                foreach (XElement xe2 in IEnum_consts)
                {
                    string offset = Help.GetAttributeValueFromXElement(xe2, "ByteOffset");
                    uint iOffset = 0;
                    // A Const without ByteOffset starts at byte 0.
                    if (!string.IsNullOrEmpty(offset))
                        iOffset = Convert.ToUInt32(offset, CultureInfo.InvariantCulture);

                    string data = Help.GetAttributeValueFromXElement(xe2, "Data");
                    // Data is split on commas and the number of pieces is the byte count, for
                    // example "1,2,3" gives 3 bytes.
                    IList<string> s_list2 = new List<string>(data.Split(",".ToCharArray()));

                    // Any finding in this check returns at once, which ends the whole check, so
                    // later elements in the document are not examined.
                    if (s_list.Contains(iOffset))
                    {
                        string err = string.Format(Help.GetMessageString("M_0x00010021_1"), iOffset);
                        string xpath = Help.GetXPath(xe2);
                        IXmlLineInfo xi = xe2;
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010021_1");
                        return true;
                    }
                    else
                    {
                        // The offset is stored with its byte count boxed as uint, which the loop
                        // below unboxes.
                        s_list.Add(iOffset, (uint)s_list2.Count);
                    }
                }
                // Same ordered walk as the bit check, measured in bytes, with maxOffset as the end
                // of the previous Const.
                uint maxOffset = 0;
                foreach (uint u in s_list.Keys)
                {
                    // Example: a Const at 0 with "1,2,3,4" ends at 4, so a Const at 2 is reported
                    // and the check returns.
                    if (maxOffset > u)
                    {
                        string err = Help.GetMessageString("M_0x00010021_2");
                        string xpath = Help.GetXPath(xe);
                        IXmlLineInfo xi = xe;
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, err, xpath, ReportCategories.TypeSpecific, "0x00010021_2");
                        return true;
                    }

                    // After the loop this is the end of the last Const, in bytes.
                    maxOffset = u + (uint)s_list[u];
                }

                // Example: Length=4 and a Const at 2 with 3 bytes ends at 5, so the Length
                // attribute is reported with 4 and 5 and the check returns.
                if (iLength < maxOffset)
                {
                    string txt = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010021_3"), length, maxOffset);
                    string xpath = Help.GetXPath(xe.Attribute("Length"));
                    IXmlLineInfo xi = xe.Attribute("Length");
                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xi.LineNumber, xi.LinePosition, txt, xpath, ReportCategories.TypeSpecific, "0x00010021_3");
                    return true;
                }

            }
            // Reached only if no element produced a finding; the value is true either way.
            return true;
        }
#endregion
    }
}
