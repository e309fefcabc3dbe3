/*
 * Holds two number-style constants: Integer reuses NumberStyles.Integer, while Float combines
 * whitespace, sign, thousands, decimal point and exponent flags.
 */
namespace System.Globalization
{
	internal struct DefaultNumberStyles
	{
		internal const NumberStyles Integer = NumberStyles.Integer;

		internal const NumberStyles Float = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent;
	}
}
