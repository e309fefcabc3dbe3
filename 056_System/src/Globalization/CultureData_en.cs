/*
 * Applies the English neutral-culture overrides over the European defaults: period decimal
 * separators, currency positive pattern index 0 and English day abbreviations. Create builds it
 * from the CultureIndex.en record.
 */
namespace System.Globalization
{
    internal class CultureData_en : CultureData_ind_euro
    {
        // Neutral language (English)
        protected internal CultureData_en(CultureInfo cultureInfo, CultureInfoData data) : base(cultureInfo, data)
        {
            // Number format
            NumberFormat.CurrencyDecimalSeparator = "\x002e"; // \x002e != "\u00B7"
            // The comma currency group separator from the base constructor is kept.
            NumberFormat.NumberDecimalSeparator = "\x002e"; // \x002e != "\u00B7"
            NumberFormat.CurrencyPositivePattern = 0;

            // Date/time format
            DateTimeFormat.m_strAbbrevDayNames = new String[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
        }

        internal static CultureData Create(CultureInfo cultureInfo)
        {
            return new CultureData_en(cultureInfo, CultureData.GetSupportedCultureInfo(CultureIndex.en));
        }
    }
}
