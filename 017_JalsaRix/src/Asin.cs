/*
 * Computes arcsine for REAL (float) and LREAL (double) through Math.Asin; each ENO variant writes
 * the same result and returns whether the input was usable.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{

	[FUNCTION("ANY_REAL", IsInline = true)]
	public static class ASIN
	{
		/// <summary>
		/// ANY_REAL overload with an empty body; neither argument is changed.
		/// </summary>
		public static void __Process(
		    ref Any ASIN,
		    [VAR_INPUT("ANY_REAL", true)] [NameVisible(false)] ref Any IN1
		)
		{}
		
		public static unsafe float __Process(
		    [VAR_INPUT("REAL", true)] [NameVisible(false)] float IN1
		)
		{
		    float ASIN = (float) Math.Asin(IN1);
		    
		    return ASIN;
		}
		
        public static unsafe bool __Process_ENO(
            out float ASIN,
            [VAR_INPUT("REAL", true)] [NameVisible(false)] float IN1
        )
        {
            ASIN = (float) Math.Asin(IN1);
            
            uint InBits = *(uint*)(&IN1);

            // False for ±infinity, the FLOAT.NAN pattern, or any value outside [-1, 1]; every NaN
            // also fails the range tests because NaN comparisons are false. Example: 1.5 makes
            // Math.Asin return NaN and this returns false.
            return (((InBits & FLOAT.INFINITY_MASK) != FLOAT.INFINITY) && (InBits != FLOAT.NAN) && (IN1 <= 1.0f) && (IN1 >= -1.0f));
        }

		public static unsafe double __Process(
		    [VAR_INPUT("LREAL", true)] [NameVisible(false)] double IN1
		)
		{
		    double ASIN = (double) Math.Asin(IN1);
		    
		    return ASIN;
		}

        public static unsafe bool __Process_ENO(
            out double ASIN,
            [VAR_INPUT("LREAL", true)] [NameVisible(false)] double IN1
        )
        {
            ASIN = (double) Math.Asin(IN1);
            
            // Both infinities are tested separately here instead of masking the sign bit.
            ulong InBits = (ulong)(*(long*)(&IN1));
        
            return ((InBits != DOUBLE.INFINITY) && (InBits != DOUBLE.MINFINITY) && (InBits != DOUBLE.NAN) && (IN1 <= 1.0d) && (IN1 >= -1.0d));
        }
        }
}
