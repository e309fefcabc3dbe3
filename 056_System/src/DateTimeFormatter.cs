using System;
using System.Text;
using System.Globalization;
namespace System {
    internal partial class DateTimeFormatter
    {
        /// <summary>
        /// Format must not be null because its Length is read first. A one-character format is a
        /// standard specifier and is expanded to a full pattern; longer formats go to FormatCustom
        /// unchanged.
        /// </summary>
        internal static string Format(DateTime time, string format, IFormatProvider formatProvider)
        {
            DateTimeFormatInfo dtfi = DateTimeFormatInfo.GetInstance(formatProvider);

            bool dateMatchesStandardFormat = false;
            bool useUtcInsteadOfLocal      = false;

            if (format.Length == 1)
            {
                // The standard specifier can set both flags through ref. Those flags then decide
                // the UTC conversion and the switch to invariant strings below.
                format = GetStandardPattern(format[0], dtfi, ref useUtcInsteadOfLocal, ref dateMatchesStandardFormat);
            }

            //
            // Convert to UTC if standard UTC format
            //

            if (useUtcInsteadOfLocal)
            {
                // The conversion must happen before FormatCustom so that every field in the
                // pattern reflects the UTC value.
                time = time.ToUniversalTime();
            }

            //
            // Use invariant strings for standard formats
            //
            if (dateMatchesStandardFormat)
            {
                // Both the info object and the provider are replaced, so the whole pattern is
                // rendered with invariant names and separators.
                dtfi = DateTimeFormatInfo.InvariantInfo;
                formatProvider = CultureInfo.InvariantCulture;
            }

            return FormatCustom(time, format, dtfi, formatProvider);
        }

        //
        // Returns the number of occurances of 'c' starting. Does not inform
        // the parser if a quoted string has been enconuntered.
        //
        internal static int CountRepeat(string fmt, int p, char c)
        {
            // Counts the run of c that starts at p, including fmt[p] itself. For example, "yyyyMM"
            // with p 0 and c 'y' gives 4. The result is at least 1, even when fmt[p] is not c.
            int length = fmt.Length;

            int i;
            for (i = p + 1; i < length; i++)
            {        
                if (fmt[i] != c)
                {
                    break;
                }
            }

            return i - p;
        }

        /// <summary>
        /// Appends the unescaped literal to result and returns how many characters were consumed,
        /// including both quotes. For example, "'ab'" at pos 0 gives 4. Throws FormatException if
        /// the closing quote is missing or a backslash is the last character.
        /// </summary>
        internal static int ParseQuotedString(string format, int pos, System.Text.StringBuilder result)
        {
            int length = format.Length;
            int begin = pos;

            //
            // Get the quote character (it is either a single-quote or a double quote)
            //

            Char quoteChar = format[pos++];

            while (pos < length)
            {
                Char ch = format[pos++];

                //
                // Check for ending quote character (either a single or double quote).
                //

                if (ch == quoteChar)
                {
                    return pos - begin;
                }

                //
                // Encounter a '\\' character. This is the escape character needed to format system.
                // In this case, the next char is treated as a litera char regardless of what the char is.
                //

                else if (ch == '\\')
                {
                    if (pos < length)
                    {
                        // The escaped character is copied even when it equals the quote character,
                        // so it does not end the literal.
                        result.Append(format[pos++]);
                    }
                    else
                    {
                        throw new System.FormatException();
                    }
                }
                else
                {
                    result.Append(ch);
                }
            }

            //
            // Here we encounter a case where we don't have ending to the literal.
            //

            throw new System.FormatException();
        }
   }
}
