/*
 * Abstract base for the German and English culture data. It sets two currency decimal digits, a
 * comma currency group separator, day-first month patterns and a Gregorian calendar.
 */
namespace System.Globalization
{
    internal abstract class CultureData_ind_euro : CultureData
    {
        internal CultureData_ind_euro(CultureInfo cultureInfo, CultureInfoData data) : base(cultureInfo, data)
        {
           // Number format
            NumberFormat.CurrencyDecimalDigits = 2;
            NumberFormat.CurrencyGroupSeparator = "\x002c"; // \x002c != "\uFF0C"

            // Date/time format
            DateTimeFormat.m_strMonthDayPattern	= "dd MMMM";
            DateTimeFormat.m_strYearMonthPattern = "MMMM yyyy";
           // The culture data and its date format hold the same calendar object.
           this.Calendar = new GregorianCalendar();
            DateTimeFormat.Calendar = this.Calendar;
        }
    }
}
