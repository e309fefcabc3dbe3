/*
 * Computes cosine for REAL (float) and LREAL (double) through Math.Cos, the float path widening to
 * double and narrowing back; ENO variants also flag infinite or NaN-pattern inputs.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("ANY_REAL", IsInline=true)]
	public static class COS
	{
		/// <summary>
		/// Empty-bodied ANY_REAL overload; neither argument changes.
		/// </summary>
		public static void __Process(
		    ref Any COS,
		    [VAR_INPUT("ANY_REAL", true)] [NameVisible(false)] ref Any IN1
		)
		{}

		public static unsafe float __Process(
		    [VAR_INPUT("REAL", true)] [NameVisible(false)] float IN1
		)
		{
		    float COS = (float) Math.Cos(IN1);
		    
		    return COS;
		}
		
        public static unsafe bool __Process_ENO(
		    out float COS,
		    [VAR_INPUT("REAL", true)] [NameVisible(false)] float IN1
        )
        {
		    COS = (float) Math.Cos(IN1);
		    
            uint InBits = *(uint*)(&IN1);
            
            // An infinite input makes Math.Cos return NaN and this return false; any finite angle,
            // however large, passes.
            return (((InBits & FLOAT.INFINITY_MASK) != FLOAT.INFINITY) && (InBits != FLOAT.NAN));
        }

		public static unsafe double __Process(
		    [VAR_INPUT("LREAL", true)] [NameVisible(false)] double IN1
		)
		{
		    double COS = (double) Math.Cos(IN1);
		    
		    return COS;
		}
        
        public static unsafe bool __Process_ENO(
		    out double COS,
		    [VAR_INPUT("LREAL", true)] [NameVisible(false)] double IN1
        )
        {
		    COS = (double) Math.Cos(IN1);
		    
            // Reinterprets the double's 64 bits; +infinity and -infinity differ only in the sign
            // bit, so both patterns are checked.
            ulong InBits = (ulong)(*(long*)(&IN1));
        
            return ((InBits != DOUBLE.INFINITY) && (InBits != DOUBLE.MINFINITY) && (InBits != DOUBLE.NAN));
        }
	}
}
