/*
 * Adjusts the English data for the United Kingdom: a pound currency symbol, day-first date
 * patterns and Monday as the first day of the week. These are applied after both CultureData_en
 * and the European base have run.
 */
namespace System.Globalization
{
    internal class CultureData_en_GB : CultureData_en
    {
        internal CultureData_en_GB(CultureInfo cultureInfo) : base(cultureInfo, CultureData.GetSupportedCultureInfo(CultureIndex.en_GB))
        {
            // Number format
            NumberFormat.CurrencySymbol = "\x00a3"; // \x00a3 != "\u0080"
            NumberFormat.CurrencyNegativePattern = 1;

            // Date/time format
            DateTimeFormat.m_strShortDatePattern = "dd/MM/yyyy";
            DateTimeFormat.m_strLongDatePattern = "dd MMMM yyyy";
            DateTimeFormat.m_strFullDateTimePattern_l = "dd MMMM yyyy HH:mm:ss";
            DateTimeFormat.m_strFullDateTimePattern_s = "dd MMMM yyyy HH:mm";
            // The general patterns join the short date with a 24-hour time, with seconds only in
            // the long form.
            DateTimeFormat.m_strGeneralLongTimePattern = "dd/MM/yyyy HH:mm:ss";
            DateTimeFormat.m_strGeneralShortTimePattern = "dd/MM/yyyy HH:mm";
            DateTimeFormat.m_FirstDayOfWeek = DayOfWeek.Monday;
        }

        internal static CultureData Create(CultureInfo cultureInfo)
        {
            return new CultureData_en_GB(cultureInfo);
        }
    }
}
