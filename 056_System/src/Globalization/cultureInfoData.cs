/*
 * Holds one culture's identifying data: LCID, parent LCID, names and culture type. Three
 * constructors differ only in how many optional names they set. Names left unset stay null, and
 * the ThreeLetterWindowsLanguageName and TwoLetterIsoName properties then derive a value from
 * ThreeLetterISOName or Name.
 */
using System;
using System.Internal;
using System.Runtime.CompilerServices;

namespace System.Globalization
{
    internal class CultureInfoData
    {
        // These are fields in the object that are set in the constructor.
        internal readonly int LCID;
        /// <summary>
        /// Points at the parent culture's LCID; the invariant entry points to its own.
        /// </summary>
        internal readonly int ParentLCID;
        internal readonly string Name;
        internal readonly string DisplayName;
        internal readonly string EnglishName;
        internal readonly string ThreeLetterISOName;
        private readonly string threeLetterWindowsLanguageName;
        private readonly string twoLetterIsoName;
        internal readonly CultureTypes CultureType;

        /// <summary>
        /// Shortest form: both optional name fields stay null, so both properties fall back to
        /// derived values.
        /// </summary>
        internal CultureInfoData(int lcid,
                                 int parentLcid,
                                 string name,
                                 string threeLetterIsoName,
                                 string displayName,
                                 string englishName,
                                 CultureTypes type)
        {
            this.LCID = lcid;
            this.ParentLCID = parentLcid;
            this.Name = name;
            this.ThreeLetterISOName = threeLetterIsoName;
            this.DisplayName = displayName;
            this.EnglishName = englishName;
            this.CultureType = type;
        }

        /// <summary>
        /// Adds the Windows three-letter name; twoLetterIsoName stays null.
        /// </summary>
        internal CultureInfoData(int lcid,
                                 int parentLcid,
                                 string name,
                                 string threeLetterIsoName,
                                 string threeLetterWindowsName,
                                 string displayName,
                                 string englishName,
                                 CultureTypes type)
        {
            this.LCID = lcid;
            this.ParentLCID = parentLcid;
            this.Name = name;
            this.ThreeLetterISOName = threeLetterIsoName;
            this.DisplayName = displayName;
            this.EnglishName = englishName;
            this.CultureType = type;
            this.threeLetterWindowsLanguageName = threeLetterWindowsName;
        }

        internal CultureInfoData(int lcid,
                                 int parentLcid,
                                 string name,
                                 string twoLetterIsoName,
                                 string threeLetterIsoName,
                                 string threeLetterWindowsName,
                                 string displayName,
                                 string englishName,
                                 CultureTypes type)
        {
            this.LCID = lcid;
            this.ParentLCID = parentLcid;
            this.Name = name;
            this.ThreeLetterISOName = threeLetterIsoName;
            this.DisplayName = displayName;
            this.EnglishName = englishName;
            this.CultureType = type;
            this.threeLetterWindowsLanguageName = threeLetterWindowsName;
            this.twoLetterIsoName = twoLetterIsoName;
        }

        /// <summary>
        /// Falls back to the upper-cased ISO name, e.g. the de entry, built without a Windows name,
        /// yields "DEU" from "deu".
        /// </summary>
        internal virtual string ThreeLetterWindowsLanguageName
        {
            get {
                if (string.IsNullOrEmpty(this.threeLetterWindowsLanguageName)) {
                    return this.ThreeLetterISOName.ToUpper();
                }
                else {
                    return this.threeLetterWindowsLanguageName;
                }
            }
        }

        /// <summary>
        /// An explicit two-letter name wins; otherwise the text before the first hyphen is used, so
        /// "de-DE" gives "de", while an empty or null Name is returned as is.
        /// </summary>
        internal virtual string TwoLetterIsoName
        {
            get {
                if (!string.IsNullOrEmpty(this.twoLetterIsoName)) {
                    return this.twoLetterIsoName;
                }
                string name = this.Name;
                if (!string.IsNullOrEmpty(name)) {
                    name = name.Split('-')[0];
                }
                return name;
            }
        }

        /// <summary>
        /// True for a null or empty Name; in the culture table only the invariant entry has an
        /// empty Name.
        /// </summary>
        internal bool IsInvariant
        {
            get { return String.IsNullOrEmpty(Name); }
        }
    }
}
