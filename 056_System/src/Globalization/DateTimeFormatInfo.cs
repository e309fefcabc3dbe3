/*
 * Holds the day and month names, AM/PM designators, separators and date/time format patterns, and
 * hands itself out through IFormatProvider.GetFormat. Every instance starts from the same English,
 * Gregorian values set by field initializers, because the constructor itself sets nothing. Setters
 * check m_bIsReadOnly and their arguments before storing, while most pattern properties only offer
 * getters. GetInstance resolves any provider to an instance and falls back to the current
 * culture's instance, and Clone builds a writable copy field by field. The calendar object is
 * created lazily the first time Calendar is read.
 */
using System;

namespace System.Globalization
{
    public class DateTimeFormatInfo: IFormatProvider
    {
        /// <summary>
        /// Stays null until the Calendar getter first runs; GetEraName reads the Calendar
        /// property and so creates it when needed.
        /// </summary>
        internal Calendar m_Calendar = null;
        /// <summary>
        /// Checked by every setter; when true they throw InvalidOperationException instead of
        /// storing. It starts false, and Clone forces it back to false on the copy.
        /// </summary>
        internal bool     m_bIsReadOnly = false;
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value, DayOfWeek.Sunday, until the
        /// setter changes it.
        /// </summary>
        internal DayOfWeek m_FirstDayOfWeek;

        /// <summary>
        /// Indexed by (int)DayOfWeek, so Sunday sits at index 0 and Saturday at 6. The setter keeps
        /// the length at exactly seven.
        /// </summary>
        internal String[] m_strAbbrevDayNames =
            {
                "Sun",
                "Mon",
                "Tue",
                "Wed",
                "Thu",
                "Fri",
                "Sat"
            };
        internal String[] m_strDayNames =
            {
                "Sunday",
                "Monday",
                "Tuesday",
                "Wednesday",
                "Thursday",
	            "Friday",
	            "Saturday"
            };
        /// <summary>
        /// Has thirteen entries with an empty last one, matching the length-13 check in the setter.
        /// GetAbbreviatedMonthName(13) returns that empty entry.
        /// </summary>
        internal String[] m_strAbbrevMonthNames =
            {
                "Jan",
                "Feb",
                "Mar",
                "Apr",
                "May",
                "Jun",
                "Jul",
                "Aug",
                "Sep",
                "Oct",
                "Nov",
                "Dec",
                ""
            };
        internal String m_strAMDesignator = "AM";
        internal String m_strPMDesignator = "PM";
        internal String m_strDateSeparator = "/";
        /// <summary>
        /// The long form with seconds, which is the one FullDateTimePattern returns.
        /// </summary>
        internal String m_strFullDateTimePattern_l = "dddd, dd MMMM yyyy HH:mm:ss";
        internal String m_strFullDateTimePattern_s = "dddd, dd MMMM yyyy HH:mm";

        internal String m_strLongDatePattern = "dddd, dd MMMM yyyy";
        internal String m_strShortDatePattern = "MM/dd/yyyy";
        internal String m_strLongTimePattern = "HH:mm:ss";
        internal String m_strShortTimePattern = "HH:mm";
        /// <summary>
        /// Combines the short date pattern with the long time pattern.
        /// </summary>
        internal String m_strGeneralLongTimePattern = "MM/dd/yyyy HH:mm:ss";
        internal String m_strGeneralShortTimePattern = "MM/dd/yyyy HH:mm";
        internal String m_strMonthDayPattern = "MMMM dd";

        internal String[] m_strMonthNames =
            {
                "January",
                "February",
                "March",
                "April",
                "May",
                "June",
                "July",
                "August",
                "September",
                "October",
                "November",
                "December",
                ""
            };
        /// <summary>
        /// Quoted segments such as ':' and 'GMT' are literal text in .NET custom format strings, so
        /// this output does not follow TimeSeparator or the culture's designators.
        /// </summary>
        internal String m_strRFC1123Pattern = "ddd, dd MMM yyyy HH':'mm':'ss 'GMT'";
        /// <summary>
        /// Uses seven fractional-second digits and the K specifier for time zone information. Every
        /// separator is quoted, so it stays fixed whatever the separator properties hold.
        /// </summary>
        internal String m_strIso8601Pattern = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";
        internal String m_strSortableDateTimePattern = "yyyy'-'MM'-'dd'T'HH':'mm':'ss";
        /// <summary>
        /// The trailing 'Z' is emitted as a literal character; nothing in the pattern converts the
        /// value to UTC.
        /// </summary>
        internal String m_strUniversalSortableDateTimePattern = "yyyy'-'MM'-'dd HH':'mm':'ss'Z'";
        internal String m_strTimeSeparator = ":";
        internal String m_strYearMonthPattern = "yyyy MMMM";



        public DateTimeFormatInfo()
        {
        }


        /// <summary>
        /// Reads CultureInfo.CurrentCulture on each access, so the result follows whatever culture
        /// is current at the moment of the call.
        /// </summary>
        public static DateTimeFormatInfo CurrentInfo
        {
            get
            {
                return (CultureInfo.CurrentCulture.DateTimeFormat);
            }
        }

        public String[] AbbreviatedDayNames
        {
            // Checks null first, then the length of seven, then read-only. On a read-only
            // instance, a null or wrong-length value therefore raises an argument exception rather
            // than InvalidOperationException.
            set {
                if (value == null) throw new ArgumentNullException();
                if (value.Length != 7) throw new ArgumentException();
                if (m_bIsReadOnly) throw new InvalidOperationException();
                // Stores the caller's array itself, not a copy, so later edits to that array's
                // elements show up in this instance.
                m_strAbbrevDayNames = value;
            }
            // Returns the stored array itself, so changing its elements changes this instance even
            // when it is read-only.
            get {
                return (m_strAbbrevDayNames);
            }
        }


        public String[] AbbreviatedMonthNames
        {
            set {
                if (value == null) throw new ArgumentNullException();
                // Thirteen entries are required, matching the thirteen-entry default table.
                // GetAbbreviatedMonthName reads index month-1 from it.
                if (value.Length != 13) throw new ArgumentException();
                if (m_bIsReadOnly) throw new InvalidOperationException();

                m_strAbbrevMonthNames = value;
            }
            get {
                return (m_strAbbrevMonthNames);
            }
        }

        public String AMDesignator
        {
            set {
                if (value == null) throw new ArgumentNullException();
                if (m_bIsReadOnly) throw new InvalidOperationException();
                m_strAMDesignator = value;
            }

            get {
                return (m_strAMDesignator);
            }
        }

        public Calendar Calendar {
            // Checks read-only before null, which is the reverse of the order the string setters
            // use.
            set
            {
                // Only calendar type that is going to be supported in mscorlib is GregorianCalendar
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value==null) throw new ArgumentNullException();

                // The `is` test also accepts subclasses of GregorianCalendar. Any other calendar
                // type raises ArgumentException.
                if (value is GregorianCalendar)
                {
                    m_Calendar = value;
                }
                else
                {
                    throw new ArgumentException();
                }
            }

            get {
                // Creates the GregorianCalendar on first read and reuses it afterwards, so the
                // getter never returns null.
                if( m_Calendar == null )
                    m_Calendar = new GregorianCalendar();
                return (m_Calendar);
            }
        }

        public String DateSeparator
        {
            set {
                if (value == null) throw new ArgumentNullException();
                if (m_bIsReadOnly) throw new InvalidOperationException();
                m_strDateSeparator = value;
            }

            get {
                return (m_strDateSeparator);
            }
        }


        public String[] DayNames
        {
            set {
                if (value == null) throw new ArgumentNullException();
                if (value.Length != 7) throw new ArgumentException();
                if (m_bIsReadOnly) throw new InvalidOperationException();
                m_strDayNames = value;
            }
            get {
                return (m_strDayNames);
            }
        }


        public DayOfWeek FirstDayOfWeek
        {
            // Only the read-only flag is checked here; the value is stored as given.
            set {        
                if (m_bIsReadOnly) throw new InvalidOperationException();
                m_FirstDayOfWeek = value;
            }

            get {
                return (m_FirstDayOfWeek);
            }
        }


        public String FullDateTimePattern
        {
            get
            {
                return (m_strFullDateTimePattern_l);
            }
        }

        //////////////////////////////////////////////////////////////////////
        //
        // Get an instance with the invariant settings.
        //
        //////////////////////////////////////////////////////////////////////
        public static DateTimeFormatInfo InvariantInfo
        {
            get
            {
                // Builds a new, writable instance with the built-in defaults on each call, so a
                // change made through one result does not carry over to the next call.
                return (new DateTimeFormatInfo());
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return (m_bIsReadOnly);
            }
        }

        public String LongDatePattern
        {
            get
            {
                return (m_strLongDatePattern);
            }
        }

        public String LongTimePattern
        {
            get
            {
                return (m_strLongTimePattern);
            }
        }

        public String MonthDayPattern
        {
            get
            {
                return (m_strMonthDayPattern);
            }
        }

        public String[] MonthNames
        {
            set {
                if (value == null) throw new ArgumentNullException();
                // Requires thirteen entries, matching the default table whose last entry is empty.
                if (value.Length != 13) throw new ArgumentException();
                if (m_bIsReadOnly) throw new InvalidOperationException();
                m_strMonthNames = value;
            }
            get {
                return (m_strMonthNames);
            }
        }


        public String PMDesignator
        {
            set {
                if (value == null) throw new ArgumentNullException();
                if (m_bIsReadOnly) throw new InvalidOperationException();
                m_strPMDesignator = value;
            }

            get {
                return (m_strPMDesignator);
            }
        }

        public String RFC1123Pattern
        {
            get
            {
                return (m_strRFC1123Pattern);
            }
        }

        public String ShortDatePattern
        {
            get
            {
                return (m_strShortDatePattern);
            }
        }

        public String ShortTimePattern
        {
            get
            {
                return (m_strShortTimePattern);
            }
        }

        public String SortableDateTimePattern
        {
            get
            {
                return (m_strSortableDateTimePattern);
            }
        }

        public String TimeSeparator
        {
            set {
                if (value == null) throw new ArgumentNullException();
                if (m_bIsReadOnly) throw new InvalidOperationException();
                m_strTimeSeparator = value;
            }

            get {
                return (m_strTimeSeparator);
            }
        }

        //////
        ////// UniversalSortableDateTimePattern
        //////
        ////// Returns the universal sortable format of the Gregorian culture.
        //////
        public String UniversalSortableDateTimePattern
        {
            get
            {
                return (m_strUniversalSortableDateTimePattern);
            }
        }

        public String YearMonthPattern
        {
            // The only pattern property with a setter; the other pattern fields can change only
            // through internal access.
            set {
                if (value == null) throw new ArgumentNullException();
                if (m_bIsReadOnly) throw new InvalidOperationException();
                m_strYearMonthPattern = value;
            }

            get {
                return (m_strYearMonthPattern);
            }
        }

        //////////////////////////////////////////////////////////////////////
        //
        // Create a writable copy of the object.
        //
        //////////////////////////////////////////////////////////////////////
        public Object Clone()
        {
            // The new instance starts with defaults, and each listed field then overwrites them.
            // m_Calendar is not in the list, so the copy's Calendar getter builds its own
            // GregorianCalendar.
            DateTimeFormatInfo dtfi = new DateTimeFormatInfo();
            // These name arrays are cloned, so editing an element of the copy's array does not
            // alter the source.
            dtfi.m_strAbbrevDayNames = (String[])m_strAbbrevDayNames.Clone();
            dtfi.m_strDayNames = (String[])m_strDayNames.Clone();
            // Set explicitly so that the copy is writable even when the source is read-only.
            dtfi.m_bIsReadOnly = false;
            dtfi.m_strAbbrevMonthNames = (String[])m_strAbbrevMonthNames.Clone();
            dtfi.m_strAMDesignator = m_strAMDesignator;
            dtfi.m_strPMDesignator = m_strPMDesignator;
            dtfi.m_strDateSeparator = m_strDateSeparator;
            dtfi.m_FirstDayOfWeek = m_FirstDayOfWeek;
            dtfi.m_strFullDateTimePattern_l = m_strFullDateTimePattern_l;
            dtfi.m_strFullDateTimePattern_s = m_strFullDateTimePattern_s;
            dtfi.m_strLongDatePattern = m_strLongDatePattern;
            dtfi.m_strShortDatePattern = m_strShortDatePattern;
            dtfi.m_strLongTimePattern = m_strLongTimePattern;
            dtfi.m_strShortTimePattern = m_strShortTimePattern;
            dtfi.m_strGeneralLongTimePattern = m_strGeneralLongTimePattern;
            dtfi.m_strGeneralShortTimePattern = m_strGeneralShortTimePattern;
            dtfi.m_strMonthDayPattern = m_strMonthDayPattern;
            dtfi.m_strMonthNames = m_strMonthNames;
            dtfi.m_strRFC1123Pattern = m_strRFC1123Pattern;
            dtfi.m_strSortableDateTimePattern = m_strSortableDateTimePattern;
            dtfi.m_strUniversalSortableDateTimePattern = m_strUniversalSortableDateTimePattern;
            dtfi.m_strTimeSeparator = m_strTimeSeparator;
            dtfi.m_strYearMonthPattern = m_strYearMonthPattern;
            return (dtfi);
        }

        public String GetAbbreviatedDayName(DayOfWeek dayofweek)
        {
            // An enum can hold any int, so the value is range-checked before indexing. For
            // example, (DayOfWeek)7 throws ArgumentOutOfRangeException instead of an index error.
            int iDayOfWeek = (int)dayofweek;

            if (iDayOfWeek<0 || iDayOfWeek>6) throw new ArgumentOutOfRangeException();

            return (m_strAbbrevDayNames[iDayOfWeek]);
        }


        public String GetDayName(DayOfWeek dayofweek)
        {
            int iDayOfWeek = (int)dayofweek;

            if (iDayOfWeek < 0 || iDayOfWeek > 6) throw new ArgumentOutOfRangeException();

            return (m_strDayNames[iDayOfWeek]);
        }

        public String GetAbbreviatedMonthName(int month)
        {
            // Months are 1-based and the table is 0-based. Month 1 reads index 0 ("Jan"), and
            // month 13 reads index 12, which is empty by default.
            if (month<1 || month>13) throw new ArgumentOutOfRangeException();
            return (m_strAbbrevMonthNames[month-1]);
        }

        public String GetEraName(int era)
        {
            // Uses the Calendar property, so the default calendar is created here when none has
            // been read or set yet.
            if (Calendar != null)
                return (Calendar.GetEraName(era,false));
            
            throw new InvalidOperationException();
        }

        public String GetMonthName(int month)
        {
            // Same 1 to 13 rule as the abbreviated form. Month 12 reads index 11 ("December"), and
            // month 13 reads the empty thirteenth entry.
            if (month < 1 || month > 13) throw new ArgumentOutOfRangeException();
            return (m_strMonthNames[month - 1]);
        }

        //
        // Get the appropriate object to handle IFormatProvider.
        //
	    public Object GetFormat(Type formatType)
        {
            Object objRet = null;
            // Only an exact match with typeof(DateTimeFormatInfo) returns this instance; any other
            // requested type gets null.
            if (formatType == typeof(DateTimeFormatInfo))
            {
                objRet = this;
            }
            return (objRet);
        }


        //////
        //////  GetInstance
        //////
        //////  Convert an IFormatProvider into a DateTimeFormatInfo.
        //////
        internal static DateTimeFormatInfo GetInstance(IFormatProvider formatProvider)
        {
            DateTimeFormatInfo info = null;

            if (formatProvider != null)
            {
                // The cast throws InvalidCastException if a provider answers this request with an
                // object of another type.
                info = (DateTimeFormatInfo)(formatProvider.GetFormat(typeof(DateTimeFormatInfo)));
            }

            // Covers both a null provider and a provider that returns null. For example, passing a
            // NumberFormatInfo gets null from its GetFormat, so the current culture's instance is
            // used.
            if (info == null)
            {
                info = CurrentInfo;
            }

            // Return the DateTimeFormatInfo
            return (info);
        }
    }
}
