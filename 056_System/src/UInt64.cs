/*
 * Formats and parses 64-bit unsigned values. Each ToString overload supplies the "G" format or the
 * current culture and calls the format-and-provider overload. Parse and TryParse read the text
 * with NumberParser.ParseULong, which already produces a ulong, so no narrowing step follows.
 * Parse throws the exception the parser reports, and TryParse returns false.
 */
namespace System {
using System;
using System.Diagnostics.CodeDom;
using System.Globalization;
using System.Collections .Generic ;

public partial struct UInt64 : IFormattable, IConvertible, IComparable, IComparable<ulong>, IEquatable<ulong>  {
	//
	// Privates
	//

	ulong m_value;
	
	//
	// End of privates
	//

	[CLSCompliant(false)]
	public const ulong MaxValue = (ulong) 0xffffffffffffffffL;
	[CLSCompliant(false)]
	public const ulong MinValue = 0;

	//
	// Object overrides
	//

	public override string ToString ()
	{
		return ToString ("G", CultureInfo.CurrentCulture);
	}

	public string ToString (string format)
	{
		return ToString (format, CultureInfo.CurrentCulture);
	}

	public string ToString (IFormatProvider formatProvider)
	{
		return ToString ("G", formatProvider);
	}

	//
	// Parse methods:
	// 
	[CLSCompliant(false)]
	public static ulong Parse (string input)
	{
		// Passes the current culture as an IFormatProvider, so the call goes through the provider
		// overload, which turns it into a NumberFormatInfo.
		return Parse(input, NumberStyles.Integer, CultureInfo.CurrentCulture);
	}

	[CLSCompliant(false)]
	public static ulong Parse (string input, IFormatProvider formatProvider)
	{
		return Parse(input, NumberStyles.Integer, formatProvider);
	}

	[CLSCompliant(false)]
	public static ulong Parse (string input, NumberStyles numberStyle)
	{
		// Resolves the current culture's NumberFormatInfo here and calls the internal overload
		// directly.
		return Parse(input, numberStyle, NumberFormatInfo.GetInstance(CultureInfo.CurrentCulture));
	}

	[CLSCompliant(false)]
	public static ulong Parse (string input, NumberStyles numberStyle, IFormatProvider formatProvider)
	{
		return Parse(input, numberStyle, NumberFormatInfo.GetInstance (formatProvider));
	}

	[CLSCompliant(false)]
	public static bool TryParse (string input, out ulong result)
	{
		return TryParse (input, NumberStyles.Integer, CultureInfo.CurrentCulture, out result);
	}

	[CLSCompliant(false)]
	public static bool TryParse (string input, NumberStyles numberStyle, IFormatProvider provider, out ulong result)
	{
		result = 0;
		Exception ex;
		// Because result is passed straight to the parser as its out argument, its value after a
		// failure is whatever ParseULong writes. No MaxValue check is needed, because the parser's
		// own ulong type is the limit.
		if (! NumberParser.ParseULong (input, numberStyle, NumberFormatInfo.GetInstance(provider), false, out result, out ex))
		{
			return false;
		}
		return true;
	}

	internal static ulong Parse (string input, NumberStyles numberStyle, NumberFormatInfo formatInfo)
	{
		ulong result = 0;
		Exception exc;

		// On failure, the exception object supplied by the parser is thrown unchanged.
		if (!NumberParser.ParseULong (input, numberStyle, formatInfo, false, out result, out exc))
			throw exc;

		// Returns the parsed value without any conversion.
		return result;
	}

	//
        // IConvertible
        //
        public TypeCode GetTypeCode ()
        {
                return TypeCode.UInt64;
        }

        DateTime IConvertible.ToDateTime (IFormatProvider provider)
        {
                // A UInt64 has no DateTime conversion, so this throws on every call.
                throw new InvalidCastException ();
        }

        string IConvertible.ToString (IFormatProvider provider)
        {
                return ToString("G", provider);
        }
}
}
