/*
 * Runs a series of checks on a loaded GSDML document. Each check selects elements or attributes
 * from Gsd, either through LINQ to XML or through XPath with the Nsmgr prefixes, and passes them
 * through the Help '...UnderEmbedded' filters. Each finding is announced to Store with the node's
 * line, position, XPath, a message text from Help.GetMessageString and a key string. Every CheckCn
 * method returns true whenever it returns, so its outcome is visible only through the announced
 * reports. CheckCn_0X00010022 sorts 'Ref' elements so that those its comparer treats as equal sit
 * side by side, then replays one element's reports for its neighbours. CheckReductionRatioValues
 * checks a value-list attribute against the powers of two from 1 to 512.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using PnConfigLib.Gsd.Interpreter.Checker;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
	#region class CheckerV0100

	/// <summary>
	/// Checker for GSD files compliant to GSDML version V1.0.
	/// </summary>
	internal partial class CheckerV0100 : ICheckerObject
	{
		#region General attribute checker methods

		#region loop controlled "for" method checks

		#region Method CheckCn_0X00010022

		/// <summary>
		/// Warns about 'Ref' elements that are not visible but changeable, checks values and data types
		/// of each 'Ref' element and repeats the reports for 'Ref' elements that compare as equal.
		/// </summary>
		/// <returns>always 'true'</returns>
		protected virtual bool CheckCn_0X00010022()
		{
			// Gathers every 'Ref' element in the GSD namespace, wherever it sits in the document.
			IEnumerable<XElement> xelementsRef = Gsd.Descendants(NamespaceGsdDef + "Ref");
			// The helper replaces the sequence through ref, so the Count and AddRange calls below
			// already see the filtered set.
			Help.RemoveXElementsUnderEmbedded(ref xelementsRef, Nsmgr, Gsd);

			// Make a copy of enumeration. This will be sorted in the next line. 
			List<XElement> xrefElements = new List<XElement>(xelementsRef.Count());
			// The filtered elements are copied into a list because Sort works on a List and the
			// loop below needs index access to look one element ahead.
			xrefElements.AddRange(xelementsRef);
			// initialize the comparator.
			var refComparer = new RefComparer();
			// Sorting puts elements that RefComparer rates as equal next to each other. This lets
			// the loop check the first element of such a group and reuse its reports for the rest
			// instead of checking each one again.
			xrefElements.Sort(refComparer);
			// Each entry is one letter for the category, then a 12-character key, then the message
			// text. For example, "w" + "0x00010022_1" + text. The replay loop slices entries at
			// these fixed positions, so the entries CheckValuesAndDataTypes adds must keep the
			// same layout.
			IList<string> messages = new List<string>();

			// Use a "for" loop instead of "foreach" because the sorted xrefElements will be checked by groups.
			for (int idx = 0; idx < xrefElements.Count; idx++)
			{
				XElement xrefElement = xrefElements[idx];
				string visible = Help.GetAttributeValueFromXElement(xrefElement, "Visible");
				string changeable = Help.GetAttributeValueFromXElement(xrefElement, "Changeable");
				// Convert the strings to booleans.
				bool visibleBool = visible == "" || XmlConvert.ToBoolean(visible); // The default is 'true'.
				bool changeableBool = changeable == "" || XmlConvert.ToBoolean(changeable); // The default is 'true'.
				// Only the pair invisible and changeable is warned about. For example,
				// Visible="false" with no Changeable attribute gives a warning, while
				// Visible="false" Changeable="false" does not.
				if (!visibleBool && changeableBool)
				{
					string messageString1 = Help.GetMessageString("M_0x00010022_1");
					string xpath1 = Help.GetXPath(xrefElement);
					IXmlLineInfo lineInfo = xrefElement;
					Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, lineInfo.LineNumber, lineInfo.LinePosition, messageString1, xpath1, ReportCategories.TypeSpecific, "0x00010022_1");
					// The leading "w" lets the replay loop below re-announce this entry as a
					// warning for equal elements.
					messages.Add("w0x00010022_1" + messageString1);
				}

				// Further value and data type findings for this element are appended to the same
				// list through ref, so they are replayed as well.
				CheckValuesAndDataTypes(xrefElement, ref messages);

				// As long as the next element compares as equal, repeat the collected reports for it.
				int result = 0;
				// Looks ahead while the next element compares equal to the current group's first
				// element. Trace for the sorted list [A, A2, B] with A equal to A2: A is checked,
				// A2 gets A's reports and idx moves to 1, then A against B differs, the list is
				// cleared and the outer loop goes on with B.
				while (result == 0)
				{
					// At the last element there is nothing to look ahead to, so the loop stops
					// without clearing. The outer loop then ends as well.
					if (idx == xrefElements.Count - 1)
					{
						break;
					}
					XElement nextXrefElement = xrefElements[idx + 1];
					// The comparison is always against xrefElement, the group's first element, not
					// against the element replayed most recently.
					result = refComparer.Compare(xrefElement, nextXrefElement);
					if (result == 0)
					{
						foreach (string value in messages)
						{
							// The slicing mirrors the layout described above. Substring(1, 12)
							// takes exactly the 12-character key.
							string category = value.Substring(0, 1);
							string key = value.Substring(1, 12);
							string message = value.Substring(13);

							string xpath = Help.GetXPath(nextXrefElement);
							IXmlLineInfo lineInfo = nextXrefElement;

							// Any category letter other than "w" is replayed as GsdrtError,
							// whatever severity the first report had.
							GSDI.ReportTypes reportType = GSDI.ReportTypes.GsdrtError;
							if (category == "w") reportType = GSDI.ReportTypes.GsdrtWarning;

							Store.CreateAndAnnounceReport(reportType, lineInfo.LineNumber, lineInfo.LinePosition, message, xpath, ReportCategories.TypeSpecific, key);
						}
						// Advancing idx here makes the outer loop skip the replayed element, so it
						// is neither checked again nor reported twice.
						idx++;
					}
					else
					{
						// The group has ended, so its entries are dropped before the next element
						// starts collecting its own.
						messages.Clear();
						break;
					}
				}
			}

			return true;
		}

		#endregion

		#region Method CheckCn_0X00010023

		/// <summary>
		/// Each 'SendClock' value list under 'DeviceAccessPointItem/TimingProperties'
		/// should contain the value 32.
		/// </summary>
		/// <returns>always 'true'</returns>
		protected virtual bool CheckCn_0X00010023()
		{
			// Check value '32' must be part of 'SendClock'

			IEnumerable<XElement> xelementsDap = Gsd.Descendants(NamespaceGsdDef + "DeviceAccessPointItem");
			Help.RemoveXElementsUnderEmbedded(ref xelementsDap, Nsmgr, Gsd);
			foreach (XElement xelementDap in xelementsDap)
			{
				// Collects the 'SendClock' attribute of every 'TimingProperties' element below
				// this access point, at any depth.
				IEnumerable<XAttribute> xattributesSendClockFactor = xelementDap.Descendants(NamespaceGsdDef + "TimingProperties").Attributes("SendClock");
				foreach (XAttribute xattributeSendClockFactor in xattributesSendClockFactor)
				{
					if (xattributeSendClockFactor != null)
					{
						// The attribute's value list is normalized into From/To ranges, and the
						// test below then asks whether 32 falls into any of them.
						List<ValueListHelper.ValueRangeT> valueRangeList = this.ValueListHelper.NormalizeValueList(xattributeSendClockFactor, Store);

						// check the valuelist
						if (!ValueListHelper.IsValueInValueList(32, valueRangeList))
						{
							// No range covers 32, so a minor error is reported at the 'SendClock'
							// attribute itself.
							string messageString = Help.GetMessageString("M_0x00010023_1");
							string xpath = Help.GetXPath(xattributeSendClockFactor);
							IXmlLineInfo lineInfo = xattributeSendClockFactor;
							Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtMinorError, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x00010023_1");
						}
					}
				}
			}

			return true;
		}

		#endregion

		#region Method CheckCn_0X00010025

		/// <summary>
		/// Check that the '/ISO15745Profile/ProfileBody/DeviceIdentity/@DeviceID' attribute holds
		/// a hexadecimal number after its two-character prefix and that this number is not zero.
		/// </summary>
		/// <returns>always 'true'</returns>
		protected virtual bool CheckCn_0X00010025()
		{
			// Only 'DeviceID' attributes on the path ISO15745Profile/ProfileBody/DeviceIdentity
			// are taken, again filtered for embedded nodes.
			IEnumerable<XAttribute> xattributes = Gsd.Descendants(NamespaceGsdDef + "ISO15745Profile").Elements(NamespaceGsdDef + "ProfileBody").Elements(NamespaceGsdDef + "DeviceIdentity").Attributes("DeviceID");
			Help.RemoveXAttributesUnderEmbedded(ref xattributes, Nsmgr, Gsd);
			foreach (XAttribute xattribute in xattributes)
			{
				IXmlLineInfo lineInfo = xattribute;
				UInt32 val = 0;
				try
				{
					string valueString = xattribute.Value;
					// The first two characters are skipped as the prefix and the rest is read as
					// base-16 UInt16. For example, "0x0A01" gives 2561 and "0x0000" gives 0, which
					// leads to report _1.
					val = Convert.ToUInt16(valueString.Substring(2), 16);
				}
				catch (FormatException)
				{
					// Only a FormatException is turned into report _2. The method then returns at
					// once, so any further 'DeviceID' attributes are left unchecked.
					string messageString = Help.GetMessageString("M_0x00010025_2");
					string xpath = Help.GetXPath(xattribute);
					Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x00010025_2");
					return true;
				}
				// A value of zero is reported as an error even though it parsed correctly.
				if (val == 0)
				{
					string messageString = Help.GetMessageString("M_0x00010025_1");
					string xpath = Help.GetXPath(xattribute);
					Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x00010025_1");
				}
			}
			return true;
		}

		#endregion

		#region Method CheckCn_0X00010026

		/// <summary>
		/// Check the GSDML identifier "GSDML-Vx.xx-" for validity,
		/// check the xsd/RNG file names in GSD compared to that identifier.
		/// </summary>
		/// <returns>always 'true'</returns>
		protected virtual bool CheckCn_0X00010026()
		{
			// Find the attribute containing the GSDML flavor.
			XNamespace namespaceGsdxsi = (XNamespace)Nsmgr.LookupNamespace("gsdxsi");
			// schemaLocation is looked up in the namespace that Nsmgr binds to the "gsdxsi"
			// prefix. When the attribute is absent, the else branch at the end reports _1.
			XAttribute xattribute = Gsd.Root.Attribute(namespaceGsdxsi + "schemaLocation");

			if (xattribute != null)
			{
				IXmlLineInfo lineInfo = xattribute;

				// Only check when the name of the GSD file is given.
				if (!CheckParameter.ContainsKey("GsdName") || CheckParameter["GsdName"] == null)
				{
					// Without a non-null "GsdName" entry in CheckParameter the whole check is
					// skipped and nothing is reported.
					return true;
				}

				bool isCheckIOSchemaLocationGeoPositionOnly = false;
				// "http://www.profibus.com/GSDML/2003/11/DeviceProfile_V1.0.XSD ../../XSD/GSDML-DeviceProfile-V1.0.XSD "

				// Find index of first occurance of "http".
				int indexSchemaName = xattribute.Value.IndexOf("http", StringComparison.CurrentCultureIgnoreCase);

				// No "http" anywhere in the value (case-insensitive, current culture) means no
				// recognised schema URI can follow, so _3 is reported and checking stops.
				if (indexSchemaName == -1)
				{
					// "schemaLocation" has no one of "http://www.profibus.com/GSDML/2003/11/DeviceProfile" or "http://www.profibus.com/Common/2003/11/Primitives".
					// Create an error message and finish processing this function.
					string report = Help.GetMessageString("M_0x00010026_3");
					string xpath = Help.GetXPath(xattribute);
					Store.CreateAndAnnounceReport(ReportType_0X00010026, lineInfo.LineNumber, lineInfo.LinePosition, report, xpath, ReportCategories.TypeSpecific, "0x00010026_3");
					return true;
				}

				// check whether 'xsd' follows the schema name.
				bool isIOSchemaLocation = false;
				// The search for "xsd" starts the length of the Primitives URI past the first
				// "http", whichever URI is actually there. A hit in the file name, such as ".XSD",
				// also counts.
				if (xattribute.Value.IndexOf(@"xsd", indexSchemaName + "http://www.profibus.com/Common/2003/11/Primitives".Length,
						 StringComparison.CurrentCultureIgnoreCase) != -1) isIOSchemaLocation = true;

				int indexFileName;
				// The text at indexSchemaName is compared case-insensitively with the
				// DeviceProfile URI and then with the Primitives URI. The matching URI selects the
				// branch used below, and neither match leads to _3.
				if (0 == string.Compare(xattribute.Value, indexSchemaName,
						  "http://www.profibus.com/GSDML/2003/11/DeviceProfile", 0,
						  "http://www.profibus.com/GSDML/2003/11/DeviceProfile".Length, true, System.Globalization.CultureInfo.InvariantCulture))
				{
					isCheckIOSchemaLocationGeoPositionOnly = true;
					// indexFileName is the position of the first ".." after the URI, taken as the
					// start of the relative file path.
					indexFileName = xattribute.Value.IndexOf("..", indexSchemaName + "http://www.profibus.com/GSDML/2003/11/DeviceProfile".Length,
						StringComparison.CurrentCultureIgnoreCase);
				}
				else if (0 == string.Compare(xattribute.Value, indexSchemaName,
					  "http://www.profibus.com/Common/2003/11/Primitives", 0, "http://www.profibus.com/Common/2003/11/Primitives".Length,
							   true, System.Globalization.CultureInfo.InvariantCulture))
				{
					isCheckIOSchemaLocationGeoPositionOnly = false;
					indexFileName = xattribute.Value.IndexOf("..", indexSchemaName + "http://www.profibus.com/Common/2003/11/Primitives".Length,
						StringComparison.CurrentCultureIgnoreCase);
				}
				else
				{
					string report = Help.GetMessageString("M_0x00010026_3");
					string xpath = Help.GetXPath(xattribute);
					Store.CreateAndAnnounceReport(ReportType_0X00010026, lineInfo.LineNumber, lineInfo.LinePosition, report, xpath, ReportCategories.TypeSpecific, "0x00010026_3");
					return true;
				}

				// With neither a ".." path nor any "xsd" after the URI, no file reference can be
				// found, so _2 is reported and checking stops.
				if (-1 == indexFileName && !isIOSchemaLocation)
				{
					string report = Help.GetMessageString("M_0x00010026_2");
					string xpath = Help.GetXPath(xattribute);
					Store.CreateAndAnnounceReport(ReportType_0X00010026, lineInfo.LineNumber, lineInfo.LinePosition, report, xpath, ReportCategories.TypeSpecific, "0x00010026_2");
					return true;
				}

				// When "xsd" exists but no ".." was found, the comparisons below start from the
				// beginning of the whole attribute value.
				if (-1 == indexFileName)
					indexFileName = 0;

				if (isCheckIOSchemaLocationGeoPositionOnly)
				{
					// Removing everything before indexFileName leaves the relative path and
					// anything after it. That text is then compared case-insensitively with the
					// expected backslash-separated prefix, and a mismatch gives _5.
					string fileName = xattribute.Value.Remove(0, indexFileName);
					if (0 != string.Compare(fileName, 0, @"..\XSD\GSDML-DeviceProfile", 0, @"..\XSD\GSDML-DeviceProfile".Length, true, System.Globalization.CultureInfo.InvariantCulture))
					{
						string report = Help.GetMessageString("M_0x00010026_5");
						string xpath = Help.GetXPath(xattribute);
						Store.CreateAndAnnounceReport(ReportType_0X00010026, lineInfo.LineNumber, lineInfo.LinePosition, report, xpath,
							ReportCategories.TypeSpecific, "0x00010026_5");
					}

					// check for invalid schema version in the file name
					Match match = Regex.Match(fileName.ToUpperInvariant(), @"DEVICEPROFILE-(V\d+\.\d*).XSD\s*$");
					// The regex runs on the upper-cased name and captures "V", digits, a dot and
					// optional digits just before ".XSD" at the end. For example,
					// "...GSDML-DEVICEPROFILE-V1.0.XSD " gives "V1.0". Without a match the group
					// is empty, and anything differing from FileNameGsdmlVersion gives _8.
					string version = match.Groups[1].ToString();
					if (version != FileNameGsdmlVersion)
					{
						string report = Help.GetMessageString("M_0x00010026_8");
						string xpath = Help.GetXPath(xattribute);
						Store.CreateAndAnnounceReport(ReportType_0X00010026, lineInfo.LineNumber, lineInfo.LinePosition, report, xpath,
							 ReportCategories.TypeSpecific, "0x00010026_8");
					}

				}
				else
				{
					// Take the referenced file name with its path.
					string strName1 = xattribute.Value.Remove(0, indexFileName);

					// Check the given filename regarding GSDML version.
					if (0 != string.Compare(strName1, 0, @"..\..\xsd\Common-Primitives-v1.0.xsd", 0, @"..\..\xsd\Common-Primitives-v1.0.xsd".Length, true, System.Globalization.CultureInfo.InvariantCulture))
					{
						// Reached when the path after the Primitives URI does not begin, ignoring
						// case, with the expected Common-Primitives relative path.
						string messageString = Help.GetMessageString("M_0x00010026_6");
						string xpath = Help.GetXPath(xattribute);
						Store.CreateAndAnnounceReport(ReportType_0X00010026, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x00010026_6");
					}
				}
			}
			else
			{
				// The report falls back to position 0/0 when there is no root, and it carries a
				// null XPath because there is no attribute to point to.
				int lineNumber = 0;
				int linePosition = 0;
				if (Gsd.Root != null)
				{
					IXmlLineInfo lineInformation = Gsd.Root;
					lineNumber = lineInformation.LineNumber;
					linePosition = lineInformation.LinePosition;
				}
				string messageString = Help.GetMessageString("M_0x00010026_1");
				Store.CreateAndAnnounceReport(ReportType_0X00010026, lineNumber, linePosition, messageString, null, ReportCategories.TypeSpecific, "0x00010026_1");
			}

			return true;
		}

		#endregion

		#region Method CheckCn_0X00010027

		/// <summary>
		/// Report each 'Ref' element whose data type requires a length.
		/// </summary>
		/// <returns>always 'true'</returns>
		protected virtual bool CheckCn_0X00010027()
		{
			// DataTypesRequiresLength is inserted as the XPath predicate text. Every 'Ref' it
			// selects is reported as an error with no further test.
			string xPath = "//gsddef:Ref[" + DataTypesRequiresLength + "]";

			IEnumerable<XElement> xelements = Gsd.XPathSelectElements(xPath, Nsmgr);
			Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);
			foreach (XElement xelement in xelements)
			{
				string messageString = Help.GetMessageString("M_0x00010027_1");

				string xpath = Help.GetXPath(xelement);
				IXmlLineInfo lineInfo = xelement;
				Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x00010027_1");
			}

			return true;
		}

		#endregion

		#region Method CheckCn_0X00010028

		/// <summary>
		/// Check the GSD contains exactly one "DeviceIdentity" element within "ProfileBody".
		/// </summary>
		protected virtual bool CheckCn_0X00010028()
		{
			string xPath = @"//gsddef:ProfileBody/gsddef:DeviceIdentity";
			IEnumerable<XElement> xelements = Gsd.XPathSelectElements(xPath, Nsmgr);
			Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);
			List<XElement> xelementList = xelements.ToList<XElement>();
			// Exactly one match is accepted silently. No match gives _1 and more than one gives
			// _2, both with a fixed XPath string instead of one built from a node.
			if (xelementList.Count == 0)
			{
				// "ProfileBody/DeviceIdentity" is missing. Report at "ProfileBody", or at the root if that is missing too.
				XElement xelementSearch = Gsd.XPathSelectElement(@"//gsddef:ISO15745Profile/gsddef:ProfileBody", Nsmgr);
				// When 'ProfileBody' is missing too, the root element is used for the position.
				// When neither exists, the report goes out at 0/0.
				if (xelementSearch == null) xelementSearch = Gsd.Root;
				int lineNumber = 0;
				int linePosition = 0;
				if (xelementSearch != null)
				{
					IXmlLineInfo lineInfo = xelementSearch;
					lineNumber = lineInfo.LineNumber;
					linePosition = lineInfo.LinePosition;
				}
				string messageString = Help.GetMessageString("M_0x00010028_1");
				string xpath = "//ISO15745Profile/ProfileBody";
				Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineNumber, linePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x00010028_1");
			}
			else if (xelementList.Count > 1)
			{
				string messageString = Help.GetMessageString("M_0x00010028_2");
				string xpath = "//ISO15745Profile/ProfileBody";
				// Index 1 is the first surplus occurrence, so the report points at the second
				// 'DeviceIdentity' rather than the first.
				IXmlLineInfo lineInfo = xelementList[1];
				Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x00010028_2");
			}
			return true;
		}

		#endregion

		#region Method CheckCn_0X00010029

		/// <summary>
		/// Warn about "DeviceManager" and "ExternalProfileHandle" elements within "ProfileBody".
		/// </summary>
		protected virtual bool CheckCn_0X00010029()
		{
			string xPath = @"//gsddef:ProfileBody/gsddef:DeviceManager";
			IEnumerable<XElement> xelements = Gsd.XPathSelectElements(xPath, Nsmgr);
			Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);
			// Each 'DeviceManager' found directly under 'ProfileBody' gives its own warning.
			foreach (XElement xelement in xelements)
			{
				string messageString = Help.GetMessageString("M_0x00010029_1");
				string xpath = Help.GetXPath(xelement);
				IXmlLineInfo lineInfo = xelement;
				Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x00010029_1");
			}

			// The same pattern is repeated for 'ExternalProfileHandle' with key _2. The variable
			// is reused and filtered again after the new query.
			xPath = @"//gsddef:ProfileBody/gsddef:ExternalProfileHandle";
			xelements = Gsd.XPathSelectElements(xPath, Nsmgr);
			Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);
			foreach (XElement xelement in xelements)
			{
				string messageString = Help.GetMessageString("M_0x00010029_2");
				string xpath = Help.GetXPath(xelement);
				IXmlLineInfo lineInfo = xelement;
				Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x00010029_2");
			}
			return true;
		}

		#endregion

		#region Method CheckCn_0X0001002A

		/// <summary>
		/// Check for exactly one "DeviceFunction" element within "/ISO15745Profile/ProfileBody".
		/// </summary>
		/// <returns>always 'true'</returns>
		protected virtual bool CheckCn_0X0001002A()
		{
			string xPath = @"//gsddef:ProfileBody/gsddef:DeviceFunction";
			IEnumerable<XElement> xelements = Gsd.XPathSelectElements(xPath, Nsmgr);
			Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);
			List<XElement> xelementList = xelements.ToList<XElement>();
			// Zero occurrences are not reported here. Only a surplus one is, and the warning
			// points at the element at index 1.
			if (xelementList.Count > 1)
			{
				// The number of occurrences of the "/ISO15745Profile/ProfileBody/DeviceFunction" element shall not exceed 1.
				string messageString = Help.GetMessageString("M_0x0001002A_1");
				string xpath = "//ISO15745Profile/ProfileBody";
				IXmlLineInfo lineInfo = xelementList[1];
				Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002A_1");
			}
			return true;
		}

		#endregion

		#region Method CheckCn_0X0001002B

		/// <summary>
		/// Check for exactly one "ApplicationProcess" element within "/ISO15745Profile/ProfileBody".
		/// </summary>
		/// <returns>always 'true'</returns>
		protected virtual bool CheckCn_0X0001002B()
		{
			string xPath = @"//gsddef:ProfileBody/gsddef:ApplicationProcess";
			IEnumerable<XElement> xelements = Gsd.XPathSelectElements(xPath, Nsmgr);
			Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);
			List<XElement> xelementList = xelements.ToList<XElement>();
			// As in the previous check, a missing element is not reported. A second
			// 'ApplicationProcess' gives a warning at index 1.
			if (xelementList.Count > 1)
			{
				// The number of occurrences of the "/ISO15745Profile/ProfileBody/ApplicationProcess" element shall not exceed 1.
				string messageString = Help.GetMessageString("M_0x0001002B_1");
				string xpath = "//ISO15745Profile/ProfileBody";
				IXmlLineInfo lineInfo = xelementList[1];
				Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002B_1");
			}
			return true;
		}

		#endregion

		#region Method CheckCn_0X0001002C

		/// <summary>
		/// Check if required input values within the profile section are correct
		/// </summary>
		/// <returns>always 'true'</returns>
		protected virtual bool CheckCn_0X0001002C()
		{
			// Only the first 'ProfileHeader' in document order is examined. If there is none, or
			// it lies under an embedded part, nothing is checked.
			List<XElement> xelementListProfileHeader = Gsd.Descendants(NamespaceGsdDef + "ProfileHeader").ToList<XElement>();
			if (xelementListProfileHeader.Count == 0) return true;
			XElement profileHeaderSearch = xelementListProfileHeader[0];
			if (Help.IsNodeUnderEmbedded(profileHeaderSearch))
			{
				return true;
			}
			XElement profileIdentificationSearch = profileHeaderSearch.Element(NamespaceGsdDef + "ProfileIdentification");
			// XElement.Value joins all descendant text without trimming. Both Compare overloads
			// used in this method are case-sensitive, so " PROFINET Device Profile" or "profinet
			// device profile" would be reported.
			string node = profileIdentificationSearch.Value;
			if (String.Compare(node, "PROFINET Device Profile", false, CultureInfo.InvariantCulture) != 0)
			{
				// The found text is formatted into the message through the {0} placeholder, so the
				// report shows the actual value.
				string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001002C_1"), node);
				string xpath = "//ISO15745Profile/ProfileHeader/ProfileIdentification";
				IXmlLineInfo lineInfo = profileIdentificationSearch;
				Store.CreateAndAnnounceReport(ReportType_0X0001002C, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002C_1");

			}
			XElement profileRevisionSearch = profileHeaderSearch.Element(NamespaceGsdDef + "ProfileRevision");
			node = profileRevisionSearch.Value;
			// The match must be exact. For example, "1.0" or "1.00 " differ from "1.00" and give
			// _2.
			if (String.Compare(node, "1.00", StringComparison.InvariantCulture) != 0)
			{
				string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001002C_2"), node);
				string xpath = "//ISO15745Profile/ProfileHeader/ProfileRevision";
				IXmlLineInfo lineInfo = profileRevisionSearch;
				Store.CreateAndAnnounceReport(ReportType_0X0001002C, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002C_2");

			}
			XElement profileNameSearch = profileHeaderSearch.Element(NamespaceGsdDef + "ProfileName");
			node = profileNameSearch.Value;
			if (String.Compare(node, "Device Profile for PROFINET Devices", false, CultureInfo.InvariantCulture) != 0)
			{
				string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001002C_3"), node);
				string xpath = "//ISO15745Profile/ProfileHeader/ProfileName";
				IXmlLineInfo lineInfo = profileNameSearch;
				Store.CreateAndAnnounceReport(ReportType_0X0001002C, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002C_3");
			}
			XElement profileSourceSearch = profileHeaderSearch.Element(NamespaceGsdDef + "ProfileSource");
			node = profileSourceSearch.Value;
			// The expected text is compared exactly, including the German organisation name and
			// the spaces in "e. V.".
			if (String.Compare(node, "PROFIBUS Nutzerorganisation e. V. (PNO)", false, CultureInfo.InvariantCulture) != 0)
			{
				string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001002C_4"), node);
				string xpath = "//ISO15745Profile/ProfileHeader/ProfileSource";
				IXmlLineInfo lineInfo = profileSourceSearch;
				Store.CreateAndAnnounceReport(ReportType_0X0001002C, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002C_4");
			}
			XElement profileClassIdSearch = profileHeaderSearch.Element(NamespaceGsdDef + "ProfileClassID");
			node = profileClassIdSearch.Value;
			if (String.Compare(node, "Device", false, CultureInfo.InvariantCulture) != 0)
			{
				string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001002C_5"), node);
				string xpath = "//ISO15745Profile/ProfileHeader/ProfileClassID";
				IXmlLineInfo lineInfo = profileClassIdSearch;
				Store.CreateAndAnnounceReport(ReportType_0X0001002C, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002C_5");
			}
			XElement iso15745ReferenceSearch = profileHeaderSearch.Element(NamespaceGsdDef + "ISO15745Reference");
			// 'ISO15745Part', 'ISO15745Edition' and 'ProfileTechnology' are read from the
			// 'ISO15745Reference' child, not directly from 'ProfileHeader'.
			XElement iso15745PartSearch = iso15745ReferenceSearch.Element(NamespaceGsdDef + "ISO15745Part");
			node = iso15745PartSearch.Value;
			if (String.Compare(node, "4", StringComparison.InvariantCulture) != 0)
			{
				string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001002C_6"), node);
				string xpath = "//ISO15745Profile/ProfileHeader/ISO15745Reference/ISO15745Part";
				IXmlLineInfo lineInfo = iso15745PartSearch;
				Store.CreateAndAnnounceReport(ReportType_0X0001002C, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002C_6");
			}
			XElement iso15745EditionSearch = iso15745ReferenceSearch.Element(NamespaceGsdDef + "ISO15745Edition");
			node = iso15745EditionSearch.Value;
			if (String.Compare(node, "1", StringComparison.InvariantCulture) != 0)
			{
				string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001002C_7"), node);
				string xpath = "//ISO15745Profile/ProfileHeader/ISO15745Reference/ISO15745Edition";
				IXmlLineInfo lineInfo = iso15745EditionSearch;
				Store.CreateAndAnnounceReport(ReportType_0X0001002C, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002C_7");
			}
			XElement profileTechnologySearch = iso15745ReferenceSearch.Element(NamespaceGsdDef + "ProfileTechnology");
			node = profileTechnologySearch.Value;
			if (String.Compare(node, "GSDML", StringComparison.InvariantCulture) != 0)
			{
				string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001002C_8"), node);
				string xpath = "//ISO15745Profile/ProfileHeader/ISO15745Reference/ProfileTechnology";
				IXmlLineInfo lineInfo = profileTechnologySearch;
				Store.CreateAndAnnounceReport(ReportType_0X0001002C, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002C_8");
			}
			return true;
		}

		#endregion

		#region Method CheckCn_0X0001002D

		/// <summary>
		/// Check for validity of namespaces.
		/// </summary>
		/// <returns>always 'true'</returns>
		protected virtual bool CheckCn_0X0001002D()
		{
			// The XMLSchema-instance namespace shall always be assigned to the "xsi" prefix.

			foreach (XAttribute xattribute in Gsd.Root.Attributes())
			{
				string value = xattribute.Value;
				// Root attributes include namespace declarations, so a declaration such as
				// xmlns:xs with a value containing "XMLSchema-instance" is found here. Its local
				// name is "xs", which gives _1.
				if (value.Contains("XMLSchema-instance"))
				{
					string name = xattribute.Name.LocalName;
					// The prefix comparison ignores case, so "XSI" passes. The Contains test above
					// is case-sensitive.
					if (String.Equals(name, "xsi", StringComparison.InvariantCultureIgnoreCase) == false)
					{
						string messageString = Help.GetMessageString("M_0x0001002D_1");
						string xpath = Help.GetXPath(xattribute);
						IXmlLineInfo lineInfo = xattribute;
						Store.CreateAndAnnounceReport(ReportType_0X0001002D, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002D_1");
					}
				}
			}
			return true;
		}

		#endregion

		#region Method CheckCn_0X0001002E

		/// <summary>
		/// Check for unallowed Index range inside "ParameterRecordDataItem" elements.
		/// </summary>
		/// <returns>always 'true'</returns>
		protected virtual bool CheckCn_0X0001002E()
		{
			// Every 'Index' attribute in the document is examined, whatever element carries it.
			IEnumerable<XAttribute> xattributes = Gsd.Descendants().Attributes("Index");
			Help.RemoveXAttributesUnderEmbedded(ref xattributes, Nsmgr, Gsd);
			foreach (XAttribute xattribute in xattributes)
			{
				IXmlLineInfo lineInfo = xattribute;
				// XmlConvert.ToUInt16 throws for text that is not a number from 0 to 65535, so
				// such a value ends the check.
				UInt16 idxVal = XmlConvert.ToUInt16(xattribute.Value);
				if (xattribute.Parent.Name.LocalName == "ParameterRecordDataItem")
				{
					// Allowed are 0 to 32767 and the range 0xB000 to 0xBFFF.
					if (!((idxVal <= 32767) || ((idxVal >= 0xB000) && (idxVal <= 0xBFFF))))
					{
						string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001002E_1"), idxVal);
						string xpath = Help.GetXPath(xattribute);
						Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002E_1");
					}
					// Indexes in the range 0xB000 to 0xBFFF should not be used with API 0.
					XElement par4 = xattribute.Parent.Parent.Parent;
					String strApi 	 = Help.GetAttributeValueFromXElement(par4, "API");
					UInt32 nAPI	     = 0; 
					// A missing or empty 'API' attribute counts as API 0, so a record index in
					// 0xB000..0xBFFF then also draws warning _2.
					if (!String.IsNullOrEmpty(strApi)) 
					  { nAPI = XmlConvert.ToUInt32(strApi); }
					if ((idxVal >= 0xB000) && (idxVal <= 0xBFFF))
					{
						if (nAPI == 0)
						{
							string messageString = Help.GetMessageString("M_0x0001002E_2");
							string xpath = Help.GetXPath(xattribute);
							Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002E_2");
						}
					}
				}
				else
				{
					// Outside 'ParameterRecordDataItem', only 0 to 32767 is allowed. For example,
					// 0xB000 is an error here, although it is accepted in a parameter record.
					if (idxVal > 32767)
					{
						string messageString = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x0001002E_3"), idxVal);
						string xpath = Help.GetXPath(xattribute);
						Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002E_3");
					}
				}

			}
			return true;
		}

		#endregion

		#region Method CheckCn_0X0001002F

		/// <summary>
		/// Check that each 'Language' element of the external text list has an 'xml:lang' value.
		/// </summary>
		/// <returns>always 'true'</returns>
		protected virtual bool CheckCn_0X0001002F()
		{
			string xPath = @"//gsddef:ExternalTextList/gsddef:Language";
			IEnumerable<XElement> xelements = Gsd.XPathSelectElements(xPath, Nsmgr);
			Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);
			foreach (XElement xelement in xelements)
			{
				string xmlLang = string.Empty;
				// The "xml" prefix is resolved through Nsmgr for each element, and the attribute
				// looked up is xml:lang.
				XNamespace namespaceXml = (XNamespace)Nsmgr.LookupNamespace("xml");
				XAttribute xmlLangAttribute = xelement.Attribute(namespaceXml + "lang");
				if (xmlLangAttribute != null)
				{
					// Whitespace is collapsed first, so an attribute made only of spaces is
					// treated like a missing one.
					xmlLang = Help.CollapseWhitespace(xmlLangAttribute.Value);
				}
				if (string.IsNullOrEmpty(xmlLang))
				{
					// The error is raised only when Help.CheckSchemaVersion accepts this element
					// for SupportedGsdmlVersion. The report carries the fixed XPath text
					// "'//Language'".
					if (Help.CheckSchemaVersion(xelement, SupportedGsdmlVersion))
					{
						string messageString = Help.GetMessageString("M_0x0001002F_1");
						string xpath = "'//Language'";
						IXmlLineInfo lineInfo = xelement;
						Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, messageString, xpath, ReportCategories.TypeSpecific, "0x0001002F_1");
					}
				}
			}
			return true;
		}

		#endregion

		#region Method CheckReductionRatioValues

		/// <summary>
		/// Check reduction ratio.
		/// Check the 'ReductionRatio' element value in relation to descriptions in IEC 61158-6:2007.
		/// </summary>
		/// <param name="xattrReductionRatio">The attribute holding the reduction ratio value list.</param>
		protected virtual void CheckReductionRatioValues(XAttribute xattrReductionRatio)
		{
			// The pair keeps every range within 1 (held in maximum) to 512 (held in minimum). Any
			// From below 1 or To above 512 gives _1.
			UInt32 minimum = 512;
			UInt32 maximum = 1;
			IXmlLineInfo lineInfo = xattrReductionRatio;
			// IEC 61158-6:2007 reduction ration values
			List<UInt32> referenceValues = new List<UInt32>() { 1, 2, 4, 8, 16, 32, 64, 128, 256, 512 };
			// The attribute's value list is broken into From/To ranges, and each range is judged
			// on its own.
			List<ValueListHelper.ValueRangeT> minMaxValuePairList = this.ValueListHelper.NormalizeValueList(xattrReductionRatio, Store);

			for (Int32 loopRange = 0; loopRange < minMaxValuePairList.Count; loopRange++)
			{
				UInt32 fromValue = minMaxValuePairList[loopRange].From;
				UInt32 toValue = minMaxValuePairList[loopRange].To;
				// An out-of-bounds range gives a single _1 report and is not checked value by
				// value. This also keeps the inner loop below to at most 512 steps.
				if (fromValue < maximum || toValue > minimum)
				{
					if (Help.CheckSchemaVersion(xattrReductionRatio, SupportedGsdmlVersion))
					{
						string message = string.Format(Help.GetMessageString("M_0x00010030_1"), xattrReductionRatio.Name.LocalName);
						string xpath = Help.GetXPath(xattrReductionRatio);
						Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber, lineInfo.LinePosition, message, xpath, ReportCategories.TypeSpecific, "0x00010030_1");
					}
				}
				else if (fromValue == toValue && !referenceValues.Contains(fromValue))
				{
					if (Help.CheckSchemaVersion(xattrReductionRatio, SupportedGsdmlVersion))
					{
						string message = string.Format(Help.GetMessageString("M_0x00010030_2"), fromValue, xattrReductionRatio.Name.LocalName);
						string xpath = Help.GetXPath(xattrReductionRatio);
						Store.CreateAndAnnounceReport(ReportType_0X000100302, lineInfo.LineNumber, lineInfo.LinePosition, message, xpath, ReportCategories.TypeSpecific, "0x00010030_2");
					}
				}
				else if (fromValue != toValue)
				{
					// Check all values within provided range.
					for (UInt32 y = minMaxValuePairList[loopRange].From; y <= minMaxValuePairList[loopRange].To; y++)
					{
						if (!referenceValues.Contains(y))
						{
							// Every report in this method depends on Help.CheckSchemaVersion
							// accepting the attribute. The _2 reports take their severity from
							// ReportType_0X000100302.
							if (Help.CheckSchemaVersion(xattrReductionRatio, SupportedGsdmlVersion))
							{
								string message = string.Format(Help.GetMessageString("M_0x00010030_2"), y, xattrReductionRatio.Name.LocalName);
								string xpath = Help.GetXPath(xattrReductionRatio);
								Store.CreateAndAnnounceReport(ReportType_0X000100302, lineInfo.LineNumber, lineInfo.LinePosition, message, xpath, ReportCategories.TypeSpecific, "0x00010030_2");
							}
							break;
						}
					}
				}
			} //end for(Int32 loopRange=0...
		}

		#endregion

		#endregion method checks

		#endregion General attribute checker methods
	}

	#endregion class CheckerV0100
}
