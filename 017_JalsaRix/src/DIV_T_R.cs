using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;
using System.Diagnostics.CodeAnalysis;

namespace JalsaRix
{
	/// <summary>
	/// Divides a TIME value by a REAL value.
	/// </summary>
	[Obsolete("Please use DIV_TIME instead.")]
	[FUNCTION ("TIME", IsInline = true)]
	public static class DIV_T_R
	{
        /// <summary>
        /// Generated cod and marshaling of function UInt32 __Process(UInt32 IN1, Single IN2)
        /// </summary>
        public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("REAL", true), NameVisible(false)] Single IN2)
        {
            // The division is done in single precision, then cast back to the unsigned TIME value.
            return (UInt32)(IN1 / IN2);
        }

        /// <summary>
        /// Generated cod and marshaling of function bool __Process_ENO(out UInt32 OUT, UInt32 IN1, Single IN2)
        /// </summary>
        public static unsafe bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("REAL", true), NameVisible(false)] Single IN2)
        {
	        UInt32 intReal;

			// For a divisor of zero, IN1 is returned unchanged and the ENO result is false.
			if (IN2 == 0) {
				DIV = IN1;
				return false;
				}           

			Single quot = IN1 / IN2;
			DIV = (UInt32)quot;

			// A quotient beyond the TIME range cannot be represented and is reported as a failure.
			if ((Double)quot > UInt32.MaxValue) return false;

			// A negative divisor still produces a result, but it is reported as a failure.
			if (IN2 < 0) return false;
			
			// The REAL bits are read directly to detect infinity (exponent all ones, mantissa
			// zero) and the single NaN pattern 0xFFC00000.
			intReal = *((UInt32*)&IN2);
			return (((intReal & 0x7FFFFFFF) != 0x7F800000) && !(intReal == 0xFFC00000));
        }
	}
}
