/*
 * Formats and parses 32-bit unsigned values. Each ToString overload supplies the "G" format or the
 * current culture and calls the format-and-provider overload. Parsing reads the text as a ulong
 * through NumberParser.ParseULong and then narrows it to uint. Parse rethrows the parser's
 * exception, and TryParse reports failure by returning false.
 */
namespace System {
using System;
using System.Diagnostics.CodeDom;
using System.Globalization;
using System.Collections .Generic ;

public partial struct UInt32 : IFormattable, IConvertible, IComparable, IComparable<uint>, IEquatable<uint> {
	//
	// Privates
	//
	uint m_value;

	//
	// End of privates
	//
	
	[CLSCompliant(false)]
	public const uint MaxValue = (uint) 0xffffffff;
	[CLSCompliant(false)]
	public const uint MinValue = 0;

	//
	// Objects overrides
	//

	public override string ToString ()
	{
		return ToString("G", CultureInfo.CurrentCulture);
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
	public static uint Parse (string input)
	{
		// Passes the current culture as an IFormatProvider, so the call goes through the provider
		// overload, which turns it into a NumberFormatInfo.
		return Parse(input, NumberStyles.Integer, CultureInfo.CurrentCulture);
	}

	[CLSCompliant(false)]
	public static uint Parse (string input, IFormatProvider formatProvider)
	{
		return Parse(input, NumberStyles.Integer, formatProvider);
	}

	[CLSCompliant(false)]
	public static uint Parse (string input, NumberStyles numberStyle)
	{
		return Parse(input, numberStyle, NumberFormatInfo.GetInstance(CultureInfo.CurrentCulture));
	}

	[CLSCompliant(false)]
	public static uint Parse (string input, NumberStyles numberStyle, IFormatProvider formatProvider)
	{
		return Parse(input, numberStyle, NumberFormatInfo.GetInstance (formatProvider));
	}

	[CLSCompliant(false)]
	public static bool TryParse (string input, out uint result)
	{
		return TryParse (input, NumberStyles.Integer, CultureInfo.CurrentCulture, out result);
	}

	[CLSCompliant(false)]
	public static bool TryParse (string input, NumberStyles numberStyle, IFormatProvider provider, out uint result)
	{
		// Sets result to 0 first, so both false paths leave it at 0.
		result = 0;
		ulong data = 0;
		Exception ex;
		// Reading into a ulong lets values above 32 bits parse at this step, so the range check
		// below can catch them.
		if (! NumberParser.ParseULong (input, numberStyle, NumberFormatInfo.GetInstance(provider), false, out data, out ex))
		{
			return false;
		}
		// Example: "4294967296" parses to one more than 0xffffffff, so the method returns false
		// with result 0.
		if (data > MaxValue)
		{
			return false;
		}
		// Reached only when data fits in 32 bits.
		result = Convert.ToUInt32 (data);
		return true;
	}

	internal static uint Parse (string input, NumberStyles numberStyle, NumberFormatInfo formatInfo)
	{
		ulong result = 0;
		Exception exc;

		// On failure, the exception object supplied by the parser is thrown unchanged.
		if (!NumberParser.ParseULong (input, numberStyle, formatInfo, false, out result, out exc))
			throw exc;

		// Unlike TryParse, no MaxValue comparison comes before this narrowing conversion.
		return Convert.ToUInt32 (result);
	}

	//
	// IConvertible
	//
	public TypeCode GetTypeCode ()
	{
		return TypeCode.UInt32;
	}

	DateTime IConvertible.ToDateTime (IFormatProvider provider)
	{
		// A UInt32 has no DateTime conversion, so this throws on every call.
		throw new InvalidCastException ();
	}

	string IConvertible.ToString (IFormatProvider provider)
	{
		return ToString ("G", provider);
	}
}
}
