/*
 * Checks a GSDML document for rule violations, spanning the file name format, unique IDs,
 * resolvable references, language text tables and IO data lengths. Each check queries the document
 * held in Gsd, either with Descendants under NamespaceGsdDef or with XPath through Nsmgr. It
 * passes the matches through Help.RemoveXElementsUnderEmbedded or
 * Help.RemoveXAttributesUnderEmbedded before testing them. Findings go out only through
 * Store.CreateAndAnnounceReport, with text from Help.GetMessageString, position from IXmlLineInfo
 * and a location from Help.GetXPath. Every bool check returns true whatever it finds, so callers
 * learn of problems only through the reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    internal partial class CheckerV0100 : ICheckerObject
    {
        /// <summary>
        /// Prüft ob das Wertepaar SchemaProfile bzw. SchemaProfileVersionStructure den Angaben im GSD-File entspricht.
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X00010002()
        {
            // The file name comes from the CheckParameter dictionary, and an absent key or a null
            // value both leave it empty. An empty name skips every name check without producing a
            // report.
            string gsdName = string.Empty;
            if (CheckParameter.ContainsKey("GsdName") && !ReferenceEquals(CheckParameter["GsdName"], null)) gsdName = CheckParameter["GsdName"];

            // All name checks sit inside this guard, so the index accesses on parts below are only
            // reached when a name was supplied.
            if (gsdName.Length > 0)
            {
                #region GSD_FILE_NAME (kritisch)
                // die erwartete Länge des GSD-Filenamen ohne Datumsangabe und ohne '.'-Trenner: Standard=5 
                int countCheck = 5;

                // Entspricht der GSD-Filename den Standardvorgaben aus der Spezifikation (A.1.1 S.114)
                // Wenn nicht schadet das nicht, es wird ein Hinweis erzeugt.

                // ein xml-GSD-File sollte gemäß Spezifikation die GSD-Typ-Kennung '.xml' haben
                // die Überprüfung, ob ein xml-File überhaupt vorliegt erfolgt bereits an einer anderen Stelle
                if (-1 == gsdName.IndexOf(".xml", 0, StringComparison.CurrentCultureIgnoreCase))
                {
                    // The ".xml" test matches anywhere in the name and ignores case. When it
                    // fails, the name keeps its extension and the checks below still run on that
                    // unstripped text.
                    string message = Help.GetMessageString("M_0x00010002_1");

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message,
                        string.Empty,
                        ReportCategories.General,
                        ConstCheckExceptionID._0x00010002_1);
                }
                else
                {
                    // Alles was hinter dem letzten '.' steht muss abgeschnitten werden
                    int pos = gsdName.LastIndexOf(".", StringComparison.InvariantCulture);
                    // The cut starts at the last '.', so the dot inside a version part such as
                    // "V1.0" stays, and only the extension is removed. Example:
                    // "GSDML-V1.0-A-B-YYYYMMDD.xml" becomes "GSDML-V1.0-A-B-YYYYMMDD".
                    gsdName = gsdName.Remove(pos);
                }

                // Splitting on '-' yields empty strings for doubled or edge dashes. Those still
                // take up index positions in parts even though they are not counted below.
                string[] parts = gsdName.Split("-".ToCharArray());

                // length counts only the non-empty parts, so "GSDML--V1.0" does not gain a part
                // from the empty slot between the dashes.
                int length = parts.Length;
                for (int i = 0; i < parts.Length; i++)
                {
                    // die einzelnen Teile müssen auch gefüllt sein
                    if (string.IsNullOrEmpty(parts[i])) length--;
                }

                // A final part of exactly six digits is taken as the optional time suffix. match
                // and part are reused further down to decide where the date sits and to read the
                // time.
                Regex regex = new Regex(@"^\d{6}$");
                string part = parts[parts.Length - 1];
                Match match = regex.Match(part);
                // um optionales Datums im Zielstring zu 
                if (match.Success) length--;

                // At least five non-empty parts are required once a trailing time is discounted.
                // Example: [GSDML, V1.0, A, B, YYYYMMDD] gives 5 and passes. Adding a six-digit
                // time makes 6, minus 1, which is still 5. Four parts fail here, and then no
                // further part checks run because of the else below.
                if (length < countCheck)
                {
                    string message = Help.GetMessageString("M_0x00010002_2");

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message,
                        string.Empty,
                        ReportCategories.General,
                        ConstCheckExceptionID._0x00010002_2);
                }
                #endregion GSD_FILE_NAME (kritisch)
                else
                {
                    #region SupportedGSDML-V1.0
                    // Two levels of check apply: a prefix that is not "GSDML" in any casing is an
                    // error. A prefix that matches only when case is ignored, such as "gsdml",
                    // falls to the ordinal comparison below and is just a warning.
                    if (!parts[0].Equals("GSDML", StringComparison.CurrentCultureIgnoreCase))
                    {
                        string message = Help.GetMessageString("M_0x00010002_3");

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message,
                            string.Empty,
                            ReportCategories.General,
                            ConstCheckExceptionID._0x00010002_3);
                    } // Groß/Kleinschreibung
                    else if (parts[0] != "GSDML")
                    {
                        string message = Help.GetMessageString("M_0x00010002_4");

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, 0, 0, message,
                            string.Empty,
                            ReportCategories.General,
                            ConstCheckExceptionID._0x00010002_4);
                    }
                    #endregion SupportedGSDML-V1.0

                    #region V1.0 (kritisch)
                    // The pattern ignores case, so "v1.0" passes it. The ordinal StartsWith("V")
                    // check that follows then catches the lower-case letter and reports it as a
                    // warning rather than an error.
                    Regex regex1 = new Regex(@"^V\d+\.\d+$", RegexOptions.IgnoreCase);
                    // parts[1] exists here because reaching this branch required at least five
                    // non-empty parts.
                    Match match1 = regex1.Match(parts[1]);
                    // 2.3.20-2: V1.56, V1.x 
                    if (!match1.Success)
                    {
                        string message = Help.GetMessageString("M_0x00010002_5");

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message,
                            string.Empty,
                            ReportCategories.General,
                            ConstCheckExceptionID._0x00010002_5);
                    }
                    else if (!parts[1].StartsWith("V", StringComparison.InvariantCulture))
                    {
                        string message = Help.GetMessageString("M_0x00010002_6");

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, 0, 0, message,
                            string.Empty,
                            ReportCategories.General,
                            ConstCheckExceptionID._0x00010002_6);
                    }
                    #endregion V1.0 (kritisch)

                    #region optional
                    // count indexes the part expected to hold the YYYYMMDD date. By default that
                    // is the last part, and it moves one step back when a trailing time is
                    // present.
                    int count = parts.Length - 1;
                    // HHMMSS
                    if (parts.Length > 5)
                    {
                        // The time is only recognised when there are more than five parts. A
                        // six-digit final part in a five-part name is therefore read as the date
                        // slot, where the eight-digit check below reports it.
                        if (match.Success)
                        {
                            // The six-digit regex guarantees that each two-character slice parses.
                            // Example: "235960" gives hour 23, minutes 59 and seconds 60, and only
                            // the seconds check reports.
                            int hour = int.Parse(part.Substring(0, 2), CultureInfo.InvariantCulture);
                            int minutes = int.Parse(part.Substring(2, 2), CultureInfo.InvariantCulture);
                            int seconds = int.Parse(part.Substring(4, 2), CultureInfo.InvariantCulture);

                            #region hour:minute:second
                            // 2.0: hour:minute:second (NEU) 
                            // HH: 00-23
                            // MM, SS: 00-59
                            if (hour > 23)
                            {
                                // Hours, minutes and seconds are checked independently, so one bad
                                // time can raise up to three reports.
                                string message = Help.GetMessageString("M_0x00010002_7");

                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message,
                                    string.Empty,
                                    ReportCategories.General,
                                    ConstCheckExceptionID._0x00010002_7);
                            }

                            // MM
                            if (minutes > 59)
                            {
                                string message = Help.GetMessageString("M_0x00010002_8");

                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message,
                                    string.Empty,
                                    ReportCategories.General,
                                    ConstCheckExceptionID._0x00010002_8);
                            }

                            // SS
                            if (seconds > 59)
                            {
                                string message = Help.GetMessageString("M_0x00010002_9");

                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message,
                                    string.Empty,
                                    ReportCategories.General,
                                    ConstCheckExceptionID._0x00010002_9);
                            }
                            #endregion

                            // Stepping back one part makes parts[count] the second-to-last part,
                            // which is where the date sits when a time follows it.
                            count--; // wenn HH:MM:SS vorhanden
                        }
                    }
                    #endregion optional

                    #region YYYYMMDD (kritisch)
                    // 2.3.18-3: OrderNumber.YYYYMMDD (NEU) 
                    // YYYY: 2000-2099
                    // MM:    01-12
                    // DD:    01-31
                    Regex regex2 = new Regex(@"^\d{8}$");
                    // Any part at this index that is not exactly eight digits, such as a vendor
                    // part left in place by a missing date, triggers the "_a" report. The year,
                    // month and day checks are then skipped.
                    string datum = parts[count];
                    Match match2 = regex2.Match(datum);
                    if (!match2.Success)
                    {
                        string message = Help.GetMessageString("M_0x00010002_a");
                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message,
                            string.Empty,
                            ReportCategories.General,
                            ConstCheckExceptionID._0x00010002_a);
                    }
                    else
                    {
                        // The eight-digit match guarantees these slices parse. The year is
                        // therefore 0 to 9999 and month and day are 0 to 99 before the range
                        // checks below.
                        int year = int.Parse(datum.Substring(0, 4));
                        int month = int.Parse(datum.Substring(4, 2));
                        int day = int.Parse(datum.Substring(6, 2));

                        // The year must lie in 2000 to 2099. This check runs independently of the
                        // month and day checks.
                        if ((year < 2000) || (year > 2099))
                        {
                            string message = Help.GetMessageString("M_0x00010002_b");
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message, string.Empty, ReportCategories.General, ConstCheckExceptionID._0x00010002_b);
                        }

                        // The month must lie in 1 to 12. A bad month is reported here and also
                        // blocks the day-in-month check further down.
                        if ((month < 1) || (month > 12))
                        {
                            string message = Help.GetMessageString("M_0x00010002_c");
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message, string.Empty, ReportCategories.General, ConstCheckExceptionID._0x00010002_c);
                        }

                        // Days outside 1 to 31 are reported here. Only days inside that range go
                        // on to the stricter per-month test.
                        if ((day < 1) || (day > 31))
                        {
                            string message = Help.GetMessageString("M_0x00010002_d");
                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message, string.Empty, ReportCategories.General, ConstCheckExceptionID._0x00010002_d);
                        }
                        else
                        {
                            // prüfe ob der Tag/Monat-Kombination möglich ist
                            if (year >= 1 && month >= 1 && month <= 12)
                            {
                                // The guard on year and month keeps DateTime.DaysInMonth from
                                // throwing ArgumentOutOfRangeException for month 0, month 13 or
                                // year 0. Example: month 4 allows 30 days, so day 31 is reported.
                                if (day > DateTime.DaysInMonth(year, month))
                                {
                                    string message = Help.GetMessageString("M_0x00010002_e");
                                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, 0, 0, message, string.Empty, ReportCategories.General, ConstCheckExceptionID._0x00010002_e);

                                }
                            }
                        }
                    }
                    #endregion YYYYMMDD (kritisch)
                }
            }

            // The result is true even when reports were raised, because the findings travel only
            // through Store.
            return true;
        }

        /// <summary>
        /// Prüft ob die verwendeten ID´s im Steuerungsabschnitt eindeutig sind.
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X00010003()
        {
            // Uniqueness is checked only among DeviceAccessPointItem IDs. The filtered attribute
            // sequence is reassigned through the ref parameter before the scan.
            IEnumerable<XAttribute> attributes = Gsd.Descendants(NamespaceGsdDef + "DeviceAccessPointItem").Attributes("ID");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            IList<string> valueList = new List<string>();

            // The first occurrence of a value is recorded and every later equal value is reported
            // at its own position. Three equal IDs therefore give two reports. The comparison is
            // ordinal and case-sensitive.
            foreach (XAttribute attribute in attributes)
            {
                if (valueList.Contains(attribute.Value))
                {
                    string message = Help.GetMessageString("M_0x00010003_1");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010003_1);
                }
                else
                {
                    valueList.Add(attribute.Value);
                }
            }

            return true;
        }

        /// <summary>
        /// Prüft ob jede ModuleItemRef in ModuleItem referenziert wird.
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X00010004()
        {
            // The ModuleItem IDs collected here serve two purposes: duplicate detection, and the
            // lookup set for the ModuleItemRef targets checked afterwards.
            IEnumerable<XAttribute> attributes = Gsd.Descendants(NamespaceGsdDef + "ModuleItem").Attributes("ID");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            IList<string> valueList = new List<string>();
            foreach (XAttribute attribute in attributes)
            {
                if (valueList.Contains(attribute.Value))
                {
                    string message = Help.GetMessageString("M_0x00010004_1");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010004_1);
                }
                else
                {
                    // A duplicated ID is stored once, so references to it still resolve in the
                    // second loop.
                    valueList.Add(attribute.Value);
                }
            }

            // Each ModuleItemTarget must name a collected ModuleItem ID. The same comparison as
            // above is used, with no whitespace normalization.
            attributes = Gsd.Descendants(NamespaceGsdDef + "ModuleItemRef").Attributes("ModuleItemTarget");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            foreach (XAttribute attribute in attributes)
            {
                if (!valueList.Contains(attribute.Value))
                {
                    // An unresolved target is reported only when Help.CheckSchemaVersion accepts
                    // the attribute for SupportedGsdmlVersion. Otherwise it is skipped silently.
                    if (!Help.CheckSchemaVersion(attribute, SupportedGsdmlVersion))
                        continue;

                    string message = Help.GetMessageString("M_0x00010004_2");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010004_2);
                }

            }


            return true;
        }

        /// <summary>
        /// Prüft ob jede ValueItemRef in ValueItem referenziert wird.
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X00010005()
        {
            // The pattern matches the ModuleItem check: first collect and de-duplicate the
            // ValueItem IDs, then resolve every ValueItemTarget against them.
            IEnumerable<XAttribute> attributes = Gsd.Descendants(NamespaceGsdDef + "ValueItem").Attributes("ID");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            IList<string> valueList = new List<string>();

            foreach (XAttribute attribute in attributes)
            {
                if (valueList.Contains(attribute.Value))
                {
                    string message = Help.GetMessageString("M_0x00010005_1");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010005_1);
                }
                else
                {
                    valueList.Add(attribute.Value);
                }
            }

            // Targets are read from elements named Ref. Unlike the module references, every
            // unresolved target is reported with no schema version filter.
            attributes = Gsd.Descendants(NamespaceGsdDef + "Ref").Attributes("ValueItemTarget");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            foreach (XAttribute attribute in attributes)
            {
                if (!valueList.Contains(attribute.Value))
                {
                    string message = Help.GetMessageString("M_0x00010005_2");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010005_2);
                }
            }


            return true;
        }

        /// <summary>
        /// Prüft ob jede GraphicItemRef in GraphicItem referenziert wird.
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X00010006()
        {
            // The list is filled with the GraphicItem IDs and then used to resolve every
            // GraphicItemTarget.
            IList<string> valueList = new List<string>();

            IEnumerable<XAttribute> attributes = Gsd.Descendants(NamespaceGsdDef + "GraphicItem").Attributes("ID");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            foreach (XAttribute attribute in attributes)
            {
                if (valueList.Contains(attribute.Value))
                {
                    string message = Help.GetMessageString("M_0x00010006_1");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010006_1);
                }
                else
                {
                    valueList.Add(attribute.Value);
                }
            }

            // An unresolved GraphicItemTarget is reported at the referencing attribute, not at any
            // GraphicItem.
            attributes = Gsd.Descendants(NamespaceGsdDef + "GraphicItemRef").Attributes("GraphicItemTarget");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            foreach (XAttribute attribute in attributes)
            {
                if (!valueList.Contains(attribute.Value))
                {
                    string message = Help.GetMessageString("M_0x00010006_2");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010006_2);
                }
            }

            return true;
        }

        /// <summary>
        /// Prüft ob jede CategoryItem in ModuleInfo referenziert wird.
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X00010007()
        {
            // The CategoryItem IDs form one shared lookup set, used by both the CategoryRef and
            // the SubCategory1Ref checks below.
            List<string> valueList = new List<string>();

            IEnumerable<XAttribute> attributes = Gsd.Descendants(NamespaceGsdDef + "CategoryItem").Attributes("ID");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            foreach (XAttribute attribute in attributes)
            {
                if (valueList.Contains(attribute.Value))
                {
                    string message = Help.GetMessageString("M_0x00010007_1");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010007_1);
                }
                else
                {
                    valueList.Add(attribute.Value);
                }
            }

            // CategoryRef and SubCategory1Ref are checked against the same set but report under
            // different message IDs, "_2" and "_3", so the two cases can be told apart.
            attributes = Gsd.Descendants(NamespaceGsdDef + "ModuleInfo").Attributes("CategoryRef");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            foreach (XAttribute attribute in attributes)
            {
                if (!valueList.Contains(attribute.Value))
                {
                    string message = Help.GetMessageString("M_0x00010007_2");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010007_2);
                }
            }

            attributes = Gsd.Descendants(NamespaceGsdDef + "ModuleInfo").Attributes("SubCategory1Ref");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            foreach (XAttribute attribute in attributes)
            {
                if (!valueList.Contains(attribute.Value))
                {
                    string message = Help.GetMessageString("M_0x00010007_3");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010007_3);
                }
            }

            return true;
        }

        /// <summary>
        /// Prüft ob die verwendeten ID´s im Profil-Abschnitt eindeutig sind (nur virtuelle SubmodulItem).
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X00010008()
        {
            // Only VirtualSubmoduleItem IDs take part here. No references are resolved against
            // them in this check.
            IEnumerable<XAttribute> attributes = Gsd.Descendants(NamespaceGsdDef + "VirtualSubmoduleItem").Attributes("ID");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);
            IList<string> valueList = new List<string>();
            foreach (XAttribute attribute in attributes)
            {
                if (valueList.Contains(attribute.Value))
                {
                    string message = Help.GetMessageString("M_0x00010008_1");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010008_1);
                }
                else
                {
                    valueList.Add(attribute.Value);
                }
            }

            return true;
        }

        /// <summary>
        /// Prüfung auf doppelte Language und Text-Einträge.
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X00010009()
        {
            // check is never changed, so the method returns true and all findings are delivered as
            // reports.
            bool check = true; // keiner oder alle gegebenenfalls vorhandenen Elemente (text) überprüft
            #region prüfe TextId's im PrimaryLanguage-Element
            // allTextIdValues holds the whitespace-collapsed TextIds of the primary language. It
            // is used first for duplicate detection and later as the lookup set for every TextId
            // reference in the document.
            IList<string> allTextIdValues = new List<string>();
            IEnumerable<XAttribute> attributes = Gsd.Descendants(NamespaceGsdDef + "PrimaryLanguage").Elements(NamespaceGsdDef + "Text").Attributes("TextId");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            foreach (XAttribute attribute in attributes)
            {
                #region PrimaryLanguage.Text.TextId
                // Both sides of the comparison pass through Help.CollapseWhitespace, so a stored
                // ID and a candidate match under the same normalization that the references get
                // later.
                if (allTextIdValues.Contains(Help.CollapseWhitespace(attribute.Value)))
                {
                    string message = Help.GetMessageString("M_0x00010009_1");
                    string xpath = Help.GetXPath(attribute);
                    IXmlLineInfo lineInfo = attribute;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010009_1);
                }
                else
                {
                    allTextIdValues.Add(Help.CollapseWhitespace(attribute.Value));
                }
                #endregion PrimaryLanguage.Text.TextId
            }
            #endregion prüfe TextId's im PrimaryLanguage-Element

            // langValues maps each distinct xml:lang value to the list of its TextIds. Hashtable's
            // default string equality is ordinal, so "en" and "EN" become separate keys.
            Hashtable langValues = new Hashtable();
            IList<string> textIdValues = new List<string>();
            // checkedLanguages ensures that a repeated language is reported once, on its second
            // occurrence. A third Language element with the same code matches neither branch and
            // is ignored.
            IList<string> checkedLanguages = new List<string>();

            IEnumerable<XElement> xelements = Gsd.Descendants(NamespaceGsdDef + "Language");
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);
            foreach (XElement element in xelements)
            {
                #region Distinct Language.@xml:lang
                IXmlLineInfo xmlLineInfo = element;
                string currentLang = Help.GetAttributeValueFromXElement(element, "xml:lang");
                // Language elements without a usable xml:lang are skipped, so neither their texts
                // nor any duplicate state are recorded.
                if (!string.IsNullOrEmpty(currentLang))
                {
                    string currentInformation = Iso6391.LangCodeToString(currentLang);
                    if (langValues.Contains(currentLang) && !checkedLanguages.Contains(currentLang))
                    {
                        checkedLanguages.Add(currentLang);

                        string message = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010009_2"), currentInformation);

                        string xpath = Help.GetXPath(element.Attribute(XNamespace.Xml + "lang"));
                        // Cutting at the character before the last '@' drops the attribute step,
                        // leaving the location of the Language element itself.
                        xpath = xpath.Substring(0, xpath.LastIndexOf('@') - 1);

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlLineInfo.LineNumber,
                            xmlLineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                            ConstCheckExceptionID._0x00010009_2);
                    }
                    else if (!langValues.Contains(currentLang))
                    {
                        // A Language tagged "en" is reported with the severity held in
                        // ReportType_0X000100093, not a fixed error or warning. This happens only
                        // on its first occurrence.
                        if (currentLang.Equals("en", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string message = string.Format(CultureInfo.InvariantCulture,
                                Help.GetMessageString("M_0x00010009_3"));

                            string xpath = Help.GetXPath(element.Attribute(XNamespace.Xml + "lang"));
                            xpath = xpath.Substring(0, xpath.LastIndexOf('@') - 1);

                            Store.CreateAndAnnounceReport(ReportType_0X000100093, xmlLineInfo.LineNumber,
                                xmlLineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                                ConstCheckExceptionID._0x00010009_3);
                        }

                        // The text from Iso6391.LangCodeToString is also inserted into later
                        // messages. A result containing "??" is reported as an error here.
                        if (currentInformation.Contains("??"))
                        {
                            // Fehlermeldung rausschreiben
                            string message = Help.GetMessageString("M_0x00010009_4");

                            string xpath = Help.GetXPath(element.Attribute(XNamespace.Xml + "lang"));
                            xpath = xpath.Substring(0, xpath.LastIndexOf('@') - 1);

                            Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, xmlLineInfo.LineNumber,
                                xmlLineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                                ConstCheckExceptionID._0x00010009_4);
                        }

                        // Only the first Language element per code gets its Text entries
                        // collected. The Texts of a repeated code are neither checked for
                        // duplicates nor added to the lookup lists.
                        IEnumerable<XAttribute> attributesText = element.Elements(NamespaceGsdDef + "Text").Attributes("TextId");

                        foreach (XAttribute attributeText in attributesText)
                        {
                            // The list was set to null after the previous language. It is
                            // recreated here so that each language receives its own list rather
                            // than sharing one.
                            if (textIdValues == null) textIdValues = new List<string>();

                            string textId = Help.CollapseWhitespace(attributeText.Value);

                            // Duplicates are detected per language only. The same TextId in two
                            // different languages is expected and is not reported.
                            if (textIdValues.Contains(textId))
                            {
                                string message = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_0x00010009_5"), currentInformation);
                                string xpath = Help.GetXPath(attributeText);
                                IXmlLineInfo lineInfo = attributeText;

                                Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                                    lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                                    ConstCheckExceptionID._0x00010009_5);
                            }
                            else
                            {
                                textIdValues.Add(textId);
                            }
                        }
                        // A Language without any Text entry leaves textIdValues null. The fallback
                        // stores an empty list so the cast in the reference loop below always
                        // finds a list.
                        langValues.Add(currentLang, textIdValues ?? new List<string>());

                        // Clearing the variable separates the list just stored from the next
                        // language's entries. The first language uses the list created at the top
                        // of the method.
                        textIdValues = null;
                    }
                }
                #endregion Distinct Language.@xml:lang
            }

            #region Alle Text.TextID des Dokuments müssen im PrimaryLanguage vorhanden sein
            // Every TextId attribute on an element not named Text counts as a reference. These are
            // checked against the primary language and then against each language collected above.
            attributes = Gsd.Descendants().Attributes("TextId").Where(attribute => attribute.Parent.Name.LocalName != "Text");
            Help.RemoveXAttributesUnderEmbedded(ref attributes, Nsmgr, Gsd);

            foreach (XAttribute attribute in attributes)
            {
                IXmlLineInfo lineInfo = attribute;
                string textId = Help.CollapseWhitespace(attribute.Value);
                #region PrimaryLanguage
                // A reference missing from the primary language is an error, reported once per
                // reference attribute.
                if (!allTextIdValues.Contains(textId))
                {
                    string message = Help.GetMessageString("M_0x00010009_6");
                    string xpath = Help.GetXPath(attribute);

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                        ConstCheckExceptionID._0x00010009_6);
                }
                #endregion PrimaryLanguage

                #region Language
                // One warning is raised per language that lacks the reference. Example: with
                // Languages "de" and "fr", a TextId missing only from "fr" produces a single
                // warning naming that language.
                foreach (string key in langValues.Keys)
                {
                    if (!((IList<string>)langValues[key]).Contains(textId))
                    {
                        string currentInformation = Iso6391.LangCodeToString(key);

                        string message = string.Format(CultureInfo.InvariantCulture,
                            Help.GetMessageString("M_0x00010009_7"),
                            currentInformation);

                        string xpath = Help.GetXPath(attribute);

                        Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtWarning, lineInfo.LineNumber,
                            lineInfo.LinePosition, message, xpath, ReportCategories.KeyKeyref,
                            ConstCheckExceptionID._0x00010009_7);
                    }
                }
                #endregion Language
            }
            #endregion Alle Text.TextID des Dokuments müssen im PrimaryLanguage vorhanden sein

            return check;
        }

        /// <summary>
        /// Prüft die Summe der IO-Daten eines Moduls
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X0001000A()
        {
            // Only IOConfigData elements that carry MaxDataLength are checked. MaxInputLength and
            // MaxOutputLength are then read unconditionally from the same element.
            IEnumerable<XElement> xelements = Gsd.Descendants(NamespaceGsdDef + "IOConfigData").Where(x => x.Attribute("MaxDataLength") != null);
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);
            foreach (XElement xelement in xelements)
            {
                UInt16 maxData = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(xelement, "MaxDataLength"));
                UInt16 maxOut = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(xelement, "MaxInputLength"));
                UInt16 maxIn = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(xelement, "MaxOutputLength"));

                // The sum is computed as int, so two 16-bit maxima cannot wrap. Example:
                // MaxDataLength 100 with lengths 40 and 50 gives 100 > 90 and is reported.
                if (maxData > maxIn + maxOut)
                {
                    string message = Help.GetMessageString("M_0x0001000A_1");
                    string xpath = Help.GetXPath(xelement);
                    IXmlLineInfo lineInfo = (IXmlLineInfo)xelement;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.TypeSpecific,
                        ConstCheckExceptionID._0x0001000A_1);
                }
            }

            return true;
        }

        /// <summary>
        /// Prüft die Summe der IO-Daten eines Moduls
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X0001000B()
        {
            // These are the same elements as in the previous check, but the opposite bound is
            // tested: the total must not be smaller than either single direction.
            IEnumerable<XElement> xelements = Gsd.Descendants(NamespaceGsdDef + "IOConfigData").Where(x => x.Attribute("MaxDataLength") != null);
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);
            foreach (XElement xelement in xelements)
            {
                UInt16 maxData = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(xelement, "MaxDataLength"));
                UInt16 maxOut = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(xelement, "MaxInputLength"));
                UInt16 maxIn = XmlConvert.ToUInt16(Help.GetAttributeValueFromXElement(xelement, "MaxOutputLength"));

                // Example: MaxDataLength 30 with an input length of 40 is reported, whatever the
                // output length is.
                if (maxData < maxIn || maxData < maxOut)
                {
                    string message = Help.GetMessageString("M_0x0001000B_1");
                    string xpath = Help.GetXPath(xelement);
                    IXmlLineInfo lineInfo = xelement;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xpath, ReportCategories.TypeSpecific,
                        ConstCheckExceptionID._0x0001000B_1);
                }
            }

            return true;
        }

        /// <summary>
        /// Prüft ob bei byte-orientierten DataItem's das Attribut Length und bei anderen DataItem's dieses Attribut nicht vorkommt.
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X0001000C()
        {
            // This selects the IOData blocks of both virtual and real submodules that have at
            // least one Input or Output child.
            string xpath = "(//gsddef:VirtualSubmoduleItem | //gsddef:SubmoduleItem)/gsddef:IOData[./gsddef:Input or ./gsddef:Output]";
            IEnumerable<XElement> xelements = Gsd.XPathSelectElements(xpath, Nsmgr);
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);

            foreach (XElement xelement in xelements)
            {
                // DataTypesRequiresLength is spliced in as an XPath predicate. Matching DataItems
                // directly under Input or Output go to FindMsgForDataTypesRequiresLength.
                xpath = "(./gsddef:Input | ./gsddef:Output)/gsddef:DataItem[" + DataTypesRequiresLength + "]";
                IEnumerable<XElement> tempXelements = xelement.XPathSelectElements(xpath, Nsmgr);
                foreach (XElement element in tempXelements)
                {
                    FindMsgForDataTypesRequiresLength(element);
                }

                // The negated query picks the complementary items, so each DataItem goes to
                // exactly one of the two helpers. Because the fragment follows "not ", it must
                // form a parenthesized expression for the query to parse.
                xpath = "(./gsddef:Input | ./gsddef:Output)/gsddef:DataItem[not " + DataTypesRequiresLength + "]";
                tempXelements = xelement.XPathSelectElements(xpath, Nsmgr);
                foreach (XElement element in tempXelements)
                {
                    FindMsgForDataTypesNotRequiresLength(element);
                }
            }

            return true;
        }

        /// <summary>
        /// Prüft die maximale IO-Datenlänge eines PDev in Submodulen.
        /// </summary>
        /// <returns>true wenn kein Fehler dabei auftrat</returns>
        protected virtual bool CheckCn_0X0001000D()
        {
            // The IOData selection is the same as in the Length check. Input and output bit totals
            // are computed per IOData block.
            string xpath = "(//gsddef:VirtualSubmoduleItem | //gsddef:SubmoduleItem)/gsddef:IOData[./gsddef:Input or ./gsddef:Output]";
            IEnumerable<XElement> xelements = Gsd.XPathSelectElements(xpath, Nsmgr);
            Help.RemoveXElementsUnderEmbedded(ref xelements, Nsmgr, Gsd);
            foreach (XElement xelement in xelements)
            {
                List<XElement> inputDataItems = xelement.Elements(NamespaceGsdDef + "Input").Elements(NamespaceGsdDef + "DataItem").ToList();
                List<XElement> outputDataItems = xelement.Elements(NamespaceGsdDef + "Output").Elements(NamespaceGsdDef + "DataItem").ToList();

                uint iMultiplexNum = 1;
                // When both directions carry DataItems, each starting total becomes 16 bits
                // instead of 8.
                if (inputDataItems.Count > 0 && outputDataItems.Count > 0)
                {
                    iMultiplexNum = 2;
                }

                // DCP/715 3.1.5 
                // MaxOutputLength 1440Byte = 11520bit
                // MaxInputLength  1440Byte = 11520bit
                uint inputMaxBits = iMultiplexNum * 8;
                // Both totals start at this base even when one direction has no DataItems at all.
                uint outputMaxBits = iMultiplexNum * 8;

                // calc inputLength:
                inputMaxBits += CheckCn_0X0001000D2(inputDataItems, 11520);

                // calc outputLength:
                outputMaxBits += CheckCn_0X0001000D2(outputDataItems, 11520);

                // maximum: 11520 bits
                if (inputMaxBits > 11520 || outputMaxBits > 11520)
                {
                    // Example: with input and output both present, DataItems totalling 11512 input
                    // bits give 16 + 11512 = 11528 > 11520, which is reported once for the whole
                    // IOData element.
                    string message = Help.GetMessageString("M_0x0001000D_1");
                    string xp = Help.GetXPath(xelement);
                    IXmlLineInfo lineInfo = xelement;

                    Store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, lineInfo.LineNumber,
                        lineInfo.LinePosition, message, xp, ReportCategories.TypeSpecific,
                        ConstCheckExceptionID._0x0001000D_1);
                }

            }


            return true;
        }

        /// <summary>
        /// Sums the bit lengths of the given DataItems and stops early once the running sum exceeds
        /// maximum, so the result is at most maximum plus one item's length. The caller only
        /// compares it against the limit. Items without DataType add nothing. String-like types
        /// contribute their Length attribute times 8, and every other type takes its width from
        /// Enums.GetDataItemTypeBitLength.
        /// </summary>
        private uint CheckCn_0X0001000D2(IEnumerable<XElement> nodeList, uint maximum)
        {
            uint totalBitLength = 0;

            foreach (XElement nodeItem in nodeList)
            {
                uint itemBitLength = 0;

                XAttribute type = nodeItem.Attribute("DataType");
                if (ReferenceEquals(type, null))
                {
                    continue;
                }

                string typeName = type.Value;
                // These six types take their size from the Length attribute in bytes. Example:
                // OctetString with Length 4 adds 32 bits.
                if (typeName == "VisibleString" 
                    || typeName == "OctetString" 
                    || typeName == "UnicodeString8"
                    || typeName == "61131_STRING" 
                    || typeName == "61131_WSTRING" 
                    || typeName == "OctetString_S")
                {
                    XAttribute length = nodeItem.Attribute("Length");
                    // A missing or empty Length leaves the item at 0 bits, so that item does not
                    // raise the total.
                    if (!ReferenceEquals(length, null))
                    {
                        string nodeLength = length.Value;
                        if (!string.IsNullOrEmpty(nodeLength))
                            itemBitLength = XmlConvert.ToUInt32(nodeLength) * 8;
                    }
                }
                else
                {
                    // Every type not in the string list takes its width from
                    // Enums.GetDataItemTypeBitLength, using the type name as written.
                    itemBitLength = Enums.GetDataItemTypeBitLength(typeName);
                }
                totalBitLength += itemBitLength;

                if (totalBitLength > maximum)
                {
                    // Breaking early skips the remaining items. The returned total already exceeds
                    // the limit, which is enough for the caller's comparison.
                    break;
                }
            }

            return totalBitLength;
        }
    }
}
