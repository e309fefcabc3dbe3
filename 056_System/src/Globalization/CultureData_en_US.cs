/*
 * Specializes the English data for the United States with a dollar symbol, month-first dates and
 * 12-hour times.
 */
namespace System.Globalization
{
    internal class CultureData_en_US : CultureData_en
    {
        internal CultureData_en_US(CultureInfo cultureInfo) : base(cultureInfo, CultureData.GetSupportedCultureInfo(CultureIndex.en_US))
        {
            // Number format
            NumberFormat.CurrencySymbol = "$";

            // Date/time format
            DateTimeFormat.m_strLongTimePattern = "h:mm:ss tt";
            // Because these patterns use h and tt, the output depends on the AM and PM
            // designators, which this class leaves as inherited.
            DateTimeFormat.m_strShortTimePattern = "h:mm tt";
            DateTimeFormat.m_strShortDatePattern = "M/d/yyyy";
            DateTimeFormat.m_strLongDatePattern = "dddd, MMMM dd, yyyy";
            DateTimeFormat.m_strFullDateTimePattern_l = "dddd, MMMM dd, yyyy h:mm:ss tt";
            DateTimeFormat.m_strFullDateTimePattern_s = "dddd, MMMM dd, yyyy h:mm tt";
            DateTimeFormat.m_strGeneralLongTimePattern = "M/d/yyyy h:mm:ss tt";
            DateTimeFormat.m_strGeneralShortTimePattern = "M/d/yyyy h:mm tt";
            // Replaces the day-first MonthDay and YearMonth patterns set by the European base, so
            // "dd MMMM" becomes "MMMM dd" and "MMMM yyyy" becomes "MMMM, yyyy".
            DateTimeFormat.m_strMonthDayPattern = "MMMM dd";
            DateTimeFormat.m_strYearMonthPattern = "MMMM, yyyy";
        }

        internal static CultureData Create(CultureInfo cultureInfo)
        {
            return new CultureData_en_US(cultureInfo);
        }
    }
}
