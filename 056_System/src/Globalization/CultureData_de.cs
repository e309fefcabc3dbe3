/*
 * Fills in the German neutral culture's number and date/time settings on top of the shared
 * European defaults. This constructor body runs after the CultureData_ind_euro constructor, so
 * each assignment here replaces what the base set. CultureData_de_DE inherits the result
 * unchanged. Create fetches the data record for CultureIndex.de and passes it in.
 */
namespace System.Globalization
{
    internal class CultureData_de : CultureData_ind_euro
    {
        // Neutral language (German)
        protected internal CultureData_de(CultureInfo cultureInfo, CultureInfoData data) : base(cultureInfo, data)
        {
            // Number format
            NumberFormat.CurrencyDecimalSeparator = "\x002c"; // \x002c != "\uFF0C"
            NumberFormat.NumberDecimalSeparator = "\x002c"; // \x002c != "\uFF0C"
            NumberFormat.PercentDecimalSeparator = "\x002c"; // \x002c != "\uFF0C"
            // Replaces the comma that the base constructor gave the currency group separator, so
            // German groups digits with a period and separates decimals with a comma.
            NumberFormat.CurrencyGroupSeparator = "\x002e"; // \x002e != "\u00B7"
            NumberFormat.NumberGroupSeparator = "\x002e"; // \x002e != "\u00B7"
            NumberFormat.PercentGroupSeparator = "\x002e"; // \x002e != "\u00B7"
            // These are indices into NumberFormatInfo's pattern tables, with negative and positive
            // forms set separately for currency and percent.
            NumberFormat.CurrencyNegativePattern = 8;
            NumberFormat.CurrencyPositivePattern = 3;
            NumberFormat.PercentNegativePattern = 1;
            NumberFormat.PercentPositivePattern = 1;
            NumberFormat.NaNSymbol = "n. def.";
            NumberFormat.NegativeInfinitySymbol = "-unendlich";
            NumberFormat.PositiveInfinitySymbol = "+unendlich";

            // Date/time format
            NumberFormat.CurrencySymbol = "\x20ac"; // \x20ac != "\u0080"
            DateTimeFormat.m_strAbbrevDayNames = new String[] { "So", "Mo", "Di", "Mi", "Do", "Fr", "Sa" };
            // The month arrays have thirteen entries with an empty last one, the
            // DateTimeFormatInfo layout that allows for a thirteenth month.
            DateTimeFormat.m_strAbbrevMonthNames = new String[] { "Jan", "Feb", "Mrz", "Apr", "Mai", "Jun", "Jul", "Aug", "Sep", "Okt", "Nov", "Dez", "" };
            // The designators can be empty because every time pattern set below uses 24-hour HH
            // and no tt.
            DateTimeFormat.m_strAMDesignator = "";
            DateTimeFormat.m_strPMDesignator = "";
            DateTimeFormat.m_strDateSeparator = "\x002e"; // \x002e != "\uFF0E"
            DateTimeFormat.m_strDayNames = new String[] { "Sonntag", "Montag", "Dienstag", "Mittwoch", "Donnerstag", "Freitag", "Samstag" };

            DateTimeFormat.m_strFullDateTimePattern_l = "dddd, d. MMMM yyyy HH:mm:ss";

            DateTimeFormat.m_strFullDateTimePattern_s = "dddd, d. MMMM yyyy HH:mm";
            DateTimeFormat.m_strLongDatePattern = "dddd, d. MMMM yyyy";
            DateTimeFormat.m_strLongTimePattern = "HH:mm:ss";

            // \x00e4 != "\u0080"
            DateTimeFormat.m_strMonthNames = new String[] { "Januar", "Februar", "M\x00e4rz", "April", "Mai", "Juni", "Juli", "August", "September", "Oktober", "November", "Dezember", "" };

            DateTimeFormat.m_strShortDatePattern = "dd.MM.yyyy";
            DateTimeFormat.m_strGeneralLongTimePattern = "dd.MM.yyyy HH:mm:ss";
            DateTimeFormat.m_strGeneralShortTimePattern = "dd.MM.yyyy HH:mm";
            DateTimeFormat.FirstDayOfWeek = DayOfWeek.Monday;
            // These writes change the GregorianCalendar that the base constructor placed in
            // this.Calendar and shared with DateTimeFormat.
            this.Calendar.m_arStrEraNames = new String[] { "n. Chr.", "n. Chr." };
            this.Calendar.m_arStrAbbrevEraNames = new String[] { "AD", "AD" };
        }

        internal static CultureData Create(CultureInfo cultureInfo)
        {
            return new CultureData_de(cultureInfo, CultureData.GetSupportedCultureInfo(CultureIndex.de));
        }
    }
}
