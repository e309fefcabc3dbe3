/*
 * Represents a culture built from a CultureData record, found by name or numeric identifier, and
 * exposes its number, date/time, comparison, text and calendar settings. Every construction path
 * ends in Initialize, which either shares the record's format objects marked read-only or clones
 * them as writable copies. The GetCultureInfo overloads and GetCultures return read-only
 * instances. The public constructors and CreateSpecificCulture return writable ones.
 * CurrentCulture and InvariantCulture are created lazily and published under a mutex, so
 * concurrent first callers see a single instance. String comparison comes down to CompareTo for
 * both supported options.
 */
using System;
using System.Collections.Generic;
namespace System.Globalization
{
    public class CultureInfo : IFormatProvider, System.ICloneable {
        private CultureInfoData m_info;
        private NumberFormatInfo m_numberFormat;
        private DateTimeFormatInfo m_dateTimeFormat;
        private CompareInfo m_compareInfo = null;
        private Calendar m_calendar = null;
        /// <summary>
        /// Initialize and the copy constructor both overwrite this default TextInfo.
        /// </summary>
        private TextInfo m_textInfo = new TextInfo();
        /// <summary>
        /// Initialize sets the format objects' flags itself, and only the IsReadOnly setter also
        /// pushes this flag into the text and calendar objects.
        /// </summary>
        private bool m_isReadOnly;
        /// <summary>
        /// Both static fields stay null until their getter first runs and stores an instance.
        /// </summary>
        private static CultureInfo s_currentCulture;
        private static CultureInfo s_invariantCulture;

        /// <summary>
        /// Calls CultureData.GetSupportedCultureName(0) and discards the result, so CultureData's
        /// static state is initialized before any CultureInfo member runs.
        /// </summary>
        static CultureInfo()
        {
            CultureData.GetSupportedCultureName(0);
        }

        /// <summary>
        /// Leaves every field except m_textInfo unset; each caller follows it with CreateInternal
        /// or Initialize before the instance is used.
        /// </summary>
        private CultureInfo()
        {
        }

        /// <summary>
        /// Builds a writable culture from a numeric identifier. Negative values throw
        /// ArgumentOutOfRangeException, and zero passes this check, unlike in GetCultureInfo(int).
        /// </summary>
        public CultureInfo(int culture)
        {
            CreateInternal(culture, false);
        }

        public CultureInfo(string cultureName)
        {
            CreateInternal(cultureName, false);
        }

        /// <summary>
        /// Shares the calendar, compare and text objects with the source but clones both format
        /// objects, so edits to a clone's formats go to its own copies.
        /// </summary>
        private CultureInfo(CultureInfo arg)
        {
            m_info = arg.m_info;
            m_calendar = arg.m_calendar;                
            m_compareInfo = arg.m_compareInfo;
            m_isReadOnly = arg.m_isReadOnly;
            m_textInfo = arg.m_textInfo;

            // We don't allow creation of read-write sub object
            m_dateTimeFormat = (DateTimeFormatInfo)arg.m_dateTimeFormat.Clone();
            m_numberFormat = (NumberFormatInfo)arg.m_numberFormat.Clone();
        }

        private void CreateInternal(int culture, bool readOnly)
        {
            if (culture < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // CultureIndex.None means the identifier is not in the supported set, which is
            // reported as CultureNotFoundException.
            CultureIndex index = CultureData.GetSupportedCultureId(culture);
            if (index == CultureIndex.None)
            {
                throw new CultureNotFoundException();
            }
            // The data is built against this instance, the culture being initialized.
            CultureData data = CultureData.GetSupportedCultureData(index, this);
            Initialize(data, readOnly);
        }

        private void CreateInternal(string cultureName, bool readOnly)
        {
            // Null is rejected before the lookup, which would otherwise receive it.
            if (cultureName == null)
            {
                throw new ArgumentNullException();
            }

            CultureIndex index = CultureData.GetSupportedCultureId(cultureName);
            if (index == CultureIndex.None)
            {
                throw new CultureNotFoundException();
            }

            CultureData data = CultureData.GetSupportedCultureData(index, this);
            Initialize(data, readOnly);
        }

        /// <summary>
        /// In both branches, the date format's calendar is pointed at the culture's calendar so the
        /// two stay consistent.
        /// </summary>
        private void Initialize(CultureData data, bool readOnly)
        {
            m_info        = data.Data;
            m_calendar    = data.Calendar;
            m_compareInfo = data.CompareInfo;
            m_textInfo    = data.TextInfo;
            m_isReadOnly  = readOnly;

            // A read-only culture shares data.DateTimeFormat and data.NumberFormat directly and
            // marks them read-only. A writable culture gets clones, so its edits never touch the
            // record's objects.
            if (readOnly)
            {
                m_dateTimeFormat                = data.DateTimeFormat;
                m_dateTimeFormat.m_Calendar     = m_calendar;
                m_dateTimeFormat.m_bIsReadOnly  = true;
                
                m_numberFormat = data.NumberFormat;
                m_numberFormat.m_bIsReadOnly = true;
            }
            else
            {
                // We don't allow creation of read-write sub object
                m_dateTimeFormat                = (DateTimeFormatInfo)data.DateTimeFormat.Clone();
                m_dateTimeFormat.m_Calendar     = m_calendar;
                m_dateTimeFormat.m_bIsReadOnly  = false;
                
                m_numberFormat = (NumberFormatInfo)data.NumberFormat.Clone();
                m_numberFormat.m_bIsReadOnly = false;
            }
        }


        public int LCID
        {
            get
            {
                return m_info.LCID;
            }
        }

        public string Name
        {
            get
            {
                return m_info.Name;
            }
        } // name

        /// <summary>
        /// Returns the record's DisplayName, while DisplayName below returns EnglishName.
        /// </summary>
        public virtual string NativeName
        {
            get
            {
                return m_info.DisplayName;
            }
        }

        public virtual string DisplayName
        {
            get
            {
                return m_info.EnglishName;
            }
        }

        public virtual String EnglishName
        {
            get
            {
                return m_info.EnglishName;
            }
        }

        public virtual string ThreeLetterISOLanguageName
        {
            get
            {
                return m_info.ThreeLetterISOName;
            }
        }

        public virtual String ThreeLetterWindowsLanguageName
        {
            get 
            {
                return m_info.ThreeLetterWindowsLanguageName;
            }
        }

        public virtual string TwoLetterISOLanguageName
        {
            get 
            {
                return m_info.TwoLetterIsoName;
            }
        }

        /// <summary>
        /// A ParentLCID of zero marks a culture without a parent. Otherwise every call builds a new
        /// read-only culture for the parent identifier.
        /// </summary>
        public virtual CultureInfo Parent
        {
            get
            {
                if (m_info.ParentLCID == 0)
                {
                    return null;
                }

                return GetCultureInfo(m_info.ParentLCID);
            }
        }

        public virtual bool IsNeutralCulture
        {
            get
            {
                // The culture is neutral when the NeutralCultures bit is set in the record's
                // CultureType flags.
                return (m_info.CultureType & CultureTypes.NeutralCultures) == CultureTypes.NeutralCultures;
            }
        }

        public virtual int KeyboardLayoutId
        {
            get 
            {
                return m_info.LCID;
            }
        }

        /// <summary>
        /// Always false; user overrides are never applied.
        /// </summary>
        public bool UseUserOverride
        {
            get 
            {
                return false;
            }
        }

        public CultureTypes CultureTypes
        {
            get 
            {
                return m_info.CultureType;
            }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return m_isReadOnly;
            }

            // Pushes the flag into all four sub-objects. Clone shares m_textInfo and m_calendar,
            // so setting this on a clone also changes those two objects for the source culture.
            internal set
            {
                m_isReadOnly = value;

                m_dateTimeFormat.m_bIsReadOnly = value;
                m_numberFormat.m_bIsReadOnly   = value;
                m_textInfo.m_bIsReadOnly       = value;
                m_calendar.m_bIsReadOnly       = value;
            }
        }

        public virtual NumberFormatInfo NumberFormat
        {
            get
            {
                // Neutral cultures throw NotSupportedException, even though Initialize filled
                // m_numberFormat for them.
                if (IsNeutralCulture)
                {
                    throw new NotSupportedException();
                }

                return m_numberFormat;
            }

            set
            {
                // The setter rejects null, and it also rejects any change to a read-only culture,
                // with InvalidOperationException.
                if ((object)value == null)
                {
                    throw new ArgumentNullException();
                }

                if (m_isReadOnly)
                {
                    throw new InvalidOperationException();
                }

                m_numberFormat = value;
            }
        }

        public virtual DateTimeFormatInfo DateTimeFormat
        {
            get
            {
                // Neutral cultures throw here for the same reason as NumberFormat, and the setter
                // has the same checks.
                if (IsNeutralCulture)
                {
                    throw new NotSupportedException();
                }

                return m_dateTimeFormat;
            }

            set
            {
                if ((object)value == null)
                {
                    throw new ArgumentNullException();
                }

                if (m_isReadOnly)
                {
                    throw new InvalidOperationException();
                }

                m_dateTimeFormat = value;
            }
        }

        public virtual CompareInfo CompareInfo
        {
            get
            {
                return m_compareInfo;
            }
        }

        public virtual TextInfo TextInfo
        {
            get 
            {
                return m_textInfo;
            }
        }

        public virtual Calendar Calendar
        {
            get
            {
                return m_calendar;
            }
        }

        public static CultureInfo CurrentCulture
        {
            get
            {
                // Builds a candidate outside the lock, then stores it only if no other thread has
                // already done so. Racing first callers therefore all return the same instance,
                // and any losing candidate is dropped.
                if (s_currentCulture == null)
                {
                    CultureInfo tmp = CreateCurrentCulture();

                    unsafe
                    {
                        // The GC heap handle serves as the lock token for FastMutexEnter and
                        // FastMutexLeave.
                        void* spinLock = GCInternal.GCHeapHandle;

                        System.Threading.MonitorInternal.FastMutexEnter(spinLock);

                        if (s_currentCulture == null)
                        {
                            s_currentCulture = tmp;
                        }

                        System.Threading.MonitorInternal.FastMutexLeave(spinLock);
                    }
                }

                return s_currentCulture;
            }
            // Replaces the current culture for all later callers, with no lock.
            internal set
            {
                if ((object)value == null)
                {
                    throw new ArgumentNullException();
                }
                s_currentCulture = value;
            }
        }

        public static CultureInfo InvariantCulture
        {
            get
            {
                // Uses the same check-create-lock-recheck publication as CurrentCulture. The
                // instance is built through the writable string constructor, so it is not
                // read-only.
                if (s_invariantCulture == null)
                {
                    CultureInfo inv = new CultureInfo(string.Empty);
                 
                    unsafe
                    {
                        void* spinLock = GCInternal.GCHeapHandle;

                        System.Threading.MonitorInternal.FastMutexEnter(spinLock);

                        if (s_invariantCulture == null)
                        {
                            s_invariantCulture = inv;
                        }
                        System.Threading.MonitorInternal.FastMutexLeave(spinLock);
                    }
                }
                return s_invariantCulture;
            }
        }

        /// <summary>
        /// Resolves the name through CultureData.GetSpecificCultureData instead of the
        /// supported-index lookup and returns a writable culture.
        /// </summary>
        public static CultureInfo CreateSpecificCulture(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException();
            }

            CultureInfo ci = new CultureInfo();
            CultureData data = CultureData.GetSpecificCultureData(name, ci);

            ci.Initialize(data, /* readonly */false);
            return ci;
        }

        /// <summary>
        /// Unlike the string constructor, this returns a read-only culture whose format objects are
        /// those of the shared data record.
        /// </summary>
        public static CultureInfo GetCultureInfo(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException();
            }

            CultureInfo ret = new CultureInfo();
            ret.CreateInternal(name, readOnly: true);
            return ret;
        }

        /// <summary>
        /// Takes the name, formats and calendar from name but the comparison and text rules from
        /// altName. Both cultures are built read-only.
        /// </summary>
        public static CultureInfo GetCultureInfo(string name, string altName)
        {
            if (name == null || altName == null)
            {
                throw new ArgumentNullException();
            }

            CultureInfo ret = new CultureInfo();
            ret.CreateInternal(name, readOnly: true);

            CultureInfo alt = new CultureInfo();
            alt.CreateInternal(altName, readOnly: true);

            ret.m_compareInfo = alt.CompareInfo;
            ret.m_textInfo    = alt.TextInfo;

           return ret;
        }

        public static CultureInfo GetCultureInfo(int lcid)
        {
            // Rejects zero as well as negative values, whereas the int constructor accepts zero.
            if (lcid <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            CultureInfo ret = new CultureInfo();
            ret.CreateInternal(lcid, readOnly: true);
            return ret;
        }

        public static CultureInfo[] GetCultures(CultureTypes types)
        {
            // Walks CultureIndex values 0 through 5 and builds a read-only culture for each. A
            // culture is kept when its CultureTypes shares any bit with types, so passing
            // NeutralCultures keeps only the entries flagged as neutral.
            int cultureIndexCount = 6;
            List<CultureInfo> list = new List<CultureInfo>(cultureIndexCount);
            for (int i = 0; i < cultureIndexCount; i++)
            {
                CultureInfo ci = GetSupportedCultureInfo((CultureIndex)i);
                if ((ci.CultureTypes & types) != 0)
                {
                    list.Add(ci);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Marks a clone read-only and returns it. The argument's own flag is unchanged, but see
        /// the IsReadOnly setter for the objects the clone shares with it.
        /// </summary>
        public static CultureInfo ReadOnly(CultureInfo culture)
        {
            CultureInfo res = (CultureInfo)culture.Clone();
            res.IsReadOnly = true;
            return res;
        }

        public object Clone()
        {
            return new CultureInfo(this);
        }

       
        public override String ToString()
        {
            return m_info.Name;
        }

        public override bool Equals(Object other)
        {
            // Two cultures are equal when their names match and their CompareInfo objects are
            // equal. CompareInfo does not override Equals, so that second test compares
            // references.
            if (Object.ReferenceEquals(this, other)) return true;

            CultureInfo that = other as CultureInfo;
            return that != null &&
                   this.Name.Equals(that.Name) &&
                   this.CompareInfo.Equals(that.CompareInfo);
        }

        /// <summary>
        /// Hashes by LCID alone.
        /// </summary>
        public override int GetHashCode()
        {
            return m_info.LCID;
        }

        //
        // Helpers
        //
        private static CultureInfo CreateCurrentCulture()
        {
            // Stays empty when the platform reports an identifier the switch does not list, and
            // GetCultureInfo then receives that empty name.
            string strLocale = "";
            CultureIDInternal lcid = (CultureIDInternal) EnvironmentInternal.GetCurrentCultureID();
            switch (lcid)
            {
                case CultureIDInternal.Culture_De:
                    strLocale = "de";
                    break;
                case CultureIDInternal.Culture_DeDE:
                    strLocale = "de-DE";
                    break;
                case CultureIDInternal.Culture_En:
                    strLocale = "en";
                    break;
                case CultureIDInternal.Culture_EnGB:
                    strLocale = "en-GB";
                    break;
                case CultureIDInternal.Culture_EnUS:
                    strLocale = "en-US";
                    break;
            }

            // Returns a read-only culture, unlike InvariantCulture, which is writable.
            return GetCultureInfo(strLocale);
        }

        /// <summary>
        /// Returns null for CultureIndex.None; otherwise returns a read-only culture for the index.
        /// </summary>
        private static CultureInfo GetSupportedCultureInfo(CultureIndex id)
        {
            if (id == CultureIndex.None)
            {
                return null;
            }

            CultureInfo ci = new CultureInfo();
            CultureData data = CultureData.GetSupportedCultureData(id, ci);
            ci.Initialize(data, readOnly: true);

            return ci;
        }

        /// <summary>
        /// Answers only NumberFormatInfo and DateTimeFormatInfo requests and returns null for any
        /// other type. For a neutral culture, both requests go through getters that throw.
        /// </summary>
        public object GetFormat(Type formatType)
        {
           if (formatType.Equals(typeof(System.Globalization.NumberFormatInfo)))
            {
                return NumberFormat;
            }

            if (formatType.Equals(typeof(System.Globalization.DateTimeFormatInfo)))
            {
                return DateTimeFormat;
            }

            return null;
        }

        // Compares the two strings.
        //
        internal virtual int Compare(String str1, int iOffset1, String str2, int iOffset2, CompareOptions options)
        {
            // CompareInfo.Compare reaches this method, so a null argument there surfaces as
            // ArgumentNullException.
            if (str2 == null || str1 == null)
            {
                throw new ArgumentNullException();
            }

            // Both supported options reduce to String.CompareTo and ignore the offsets. Any other
            // option throws NotSupportedException.
            if (options == CompareOptions.StringSort)
            {
                return str1.CompareTo(str2);
            }
            else if (options == CompareOptions.Ordinal)
            {
                return str1.CompareTo(str2);
            }
            else
            {
                throw new NotSupportedException();
            }
        }
    }
}
