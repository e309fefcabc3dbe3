using System.Globalization;

namespace System
{
    public partial struct Single : IFormattable, IConvertible, IComparable, IComparable<float>, IEquatable<float>
    {
        public const float MaxValue = 3.40282347E+38f;
        public const float MinValue = -3.40282347E+38f;
        public const float Epsilon = 1.401298E-45f;
        /// <summary>
        /// Constant division by zero yields IEEE 754 infinities and NaN at compile time instead of
        /// throwing, as it would for integers.
        /// </summary>
        public const float PositiveInfinity = 1.0f / 0.0f;
        public const float NegativeInfinity = -1.0f / 0.0f;
        public const float NaN = 0.0f / 0.0f;

        private const uint NaNPattern = 0xFFC00000;

        private float m_value;

        // Determines whether a specified value is not a number.
        //

        public static unsafe bool IsNaN(float value)
        {
            // Examines the raw 32 bits because a float == test cannot find NaN,
            // which never equals itself; any value with all exponent bits set and a nonzero
            // mantissa reports true.
            return (*(UInt32*)(&value) & 0x7FFFFFFF) > 0x7F800000;
        }

        // Determines whether a specified value is negative or positive infinity.
        //

        public static bool IsInfinity(float value)
        {
            return IsNegativeInfinity(value) || IsPositiveInfinity(value);
        }

        // Determines whether a specified value is negative infinity.
        //

        public static bool IsNegativeInfinity(float value)
        {
            // Infinities compare equal to themselves, so == is enough here, unlike in IsNaN.
            return value == NegativeInfinity;
        }

        // Determines whether a specified value is a positive infinity.
        //

        public static bool IsPositiveInfinity(float value)
        {
            return value == PositiveInfinity;
        }

        //
        // Constructs a string representation of this floating point number.
        // The string is constructed using the current culture's format provider.
        //
        // Equivalent to ToString("G", CultureInfo.CurrentCulture).
        //

        public override String ToString() {
            return ToString("G", CultureInfo.CurrentCulture);
        }

        public String ToString(String format) {
            return ToString(format, CultureInfo.CurrentCulture);
        }

        public String ToString(IFormatProvider formatProvider) {
            return ToString("G", formatProvider);
        }

        // Parses a floating point number from a String using the current culture's
        // NumberFormatInfo.
        public static float Parse(String input)
        {
            // These default styles accept whitespace, a sign, a decimal point, group separators
            // and an exponent, but not currency symbols or parentheses.
            return Parse(input,
                         (NumberStyles.AllowLeadingWhite |
                          NumberStyles.AllowTrailingWhite |
                          NumberStyles.AllowLeadingSign |
                          NumberStyles.AllowDecimalPoint |
                          NumberStyles.AllowThousands |
                          NumberStyles.AllowExponent),
                         CultureInfo.CurrentCulture);
        }

        // Parses a floating point number from a String.  The caller provides an IFormatProvider that supplies
        // culture-specific information governing the parse (for example, such a format provider might
        // be used to parse a numeric String provided by a user according to that user's culture, regardless
        // of the local culture of the machine on which the parsing code is running).
        public static float Parse(String input, IFormatProvider formatProvider)
        {
            return Parse(input,
                         (NumberStyles.AllowLeadingWhite |
                          NumberStyles.AllowTrailingWhite |
                          NumberStyles.AllowLeadingSign |
                          NumberStyles.AllowDecimalPoint |
                          NumberStyles.AllowThousands |
                          NumberStyles.AllowExponent),
                         formatProvider);
        }

        // Parses a floating point number from a String in the given style. A culture-specific NumberFormatInfo
        // is assumed.
        public static float Parse(String input, NumberStyles numberStyles)
        {
            return Parse(input,
                         numberStyles,
                         NumberFormatInfo.GetInstance(CultureInfo.CurrentCulture));
        }

        // Parses a floating point number from a String in the given style.  The
        // caller provides an IFormatProvider that supplies culture-specific information
        // governing the parse
        public static float Parse(String input, NumberStyles numberStyles, IFormatProvider formatProvider)
        {
            // GetInstance turns any provider into a NumberFormatInfo; a null provider resolves to
            // the current culture.
            return Parse(input, numberStyles, NumberFormatInfo.GetInstance(formatProvider));
        }

        public static bool TryParse(String input, out float result)
        {
            // Uses the same default styles and current culture as Parse(String), so the two accept
            // the same inputs.
            return TryParse(input,
                            (NumberStyles.AllowLeadingWhite |
                             NumberStyles.AllowTrailingWhite |
                             NumberStyles.AllowLeadingSign |
                             NumberStyles.AllowDecimalPoint |
                             NumberStyles.AllowThousands |
                             NumberStyles.AllowExponent),
                            CultureInfo.CurrentCulture,
                            out result);
        }

        public static bool TryParse(String input, NumberStyles numberStyle, IFormatProvider provider, out float result)
        {
            // The out parameter has to be assigned before the early return, so a failed parse
            // leaves result at 0.
            result = 0;
            double d;
            Exception e;
            if (!NumberParser.ParseDouble(input, numberStyle, NumberFormatInfo.GetInstance(provider), false, out d, out e))
            {
                return false;
            }
            // Text is parsed as a double and then narrowed; values beyond the float range become
            // infinity rather than failing.
            result = System.Convert.ToSingle(d);
            return true;
        }

        /// <summary>
        /// All the public Parse overloads end here once the provider has been resolved to a
        /// NumberFormatInfo.
        /// </summary>
        internal static float Parse(String input, NumberStyles numberStyle, NumberFormatInfo formatInfo)
        {
            double d = 0;
            Exception e;
            if (!NumberParser.ParseDouble(input, numberStyle, formatInfo, false, out d, out e))
            {
                // Rethrows the exception the parser built, so the caller sees its exception type.
                throw e;
            }
            return System.Convert.ToSingle(d);
        }

        //
        // Returns the type code for this class.
        //
        public TypeCode GetTypeCode()
        {
            return TypeCode.Single;
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            // A float has no char or DateTime form, so these conversions always throw.
            throw new InvalidCastException();
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            return ToString("G", provider);
        }
    }
}
