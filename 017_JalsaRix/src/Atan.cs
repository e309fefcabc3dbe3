/*
 * Computes arctangent for REAL (float) and LREAL (double) through Math.Atan; the ENO variants
 * write the same result and report whether the input was finite and not the NaN pattern.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("ANY_REAL", IsInline=true)]
	public static class ATAN
	{
		/// <summary>
		/// Empty-bodied ANY_REAL overload; it changes neither argument.
		/// </summary>
		public static void __Process(
		    ref Any ATAN,
		    [VAR_INPUT("ANY_REAL", true)] [NameVisible(false)] ref Any IN1
		)
		{}

		public static unsafe float __Process(
		    [VAR_INPUT("REAL", true)] [NameVisible(false)] float IN1
		)
		{
		    float ATAN = (float) Math.Atan(IN1);
		    
		    return ATAN;
		}
		
        public static unsafe bool __Process_ENO(
		    out float ATAN,
		    [VAR_INPUT("REAL", true)] [NameVisible(false)] float IN1
        )
        {
		    ATAN = (float) Math.Atan(IN1);
		    
            // Reads the float's raw bits through a pointer so special values can be matched by bit
            // pattern.
            uint InBits = *(uint*)(&IN1);
            
            // Masking off the sign bit lets one comparison catch both infinities; no range test is
            // needed because arctangent accepts every finite value.
            return (((InBits & FLOAT.INFINITY_MASK) != FLOAT.INFINITY) && (InBits != FLOAT.NAN));
        }

		public static unsafe double __Process(
		    [VAR_INPUT("LREAL", true)] [NameVisible(false)] double IN1
		)
		{
		    double ATAN = (double) Math.Atan(IN1);
		    
		    return ATAN;
		}

        public static unsafe bool __Process_ENO(
		    out double ATAN,
		    [VAR_INPUT("LREAL", true)] [NameVisible(false)] double IN1
        )
        {
		    ATAN = (double) Math.Atan(IN1);
		    
            ulong InBits = (ulong)(*(long*)(&IN1));
        
            return ((InBits != DOUBLE.INFINITY) && (InBits != DOUBLE.MINFINITY) && (InBits != DOUBLE.NAN));
        }
	}
}
