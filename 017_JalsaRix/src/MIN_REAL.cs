/*-----------------------------------------------------------------------------------------
 * Description:   Min function for data type REAL.
 *                
-----------------------------------------------------------------------------------------*/
using System.Iec61131Lib;
using System.Diagnostics;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    #pragma warning disable 1591
    /// <summary>
    /// REAL-only variant. Unlike the integer variants it has an ENO overload, because infinity and
    /// NaN inputs are reported.
    /// </summary>
    [FUNCTION("REAL")]	
    public class MIN_REAL
    {
        #region Process input

		/// <summary>
		/// The function processing logic.
		/// </summary>
		/// <param name = "IN1">1. first variable of type float to compare.</param>
		/// <param name = "IN2">2. seconde variable of type float to compare.</param>
		public static float __Process([VAR_INPUT("REAL")] [NameVisible(false)] float IN1, [VAR_INPUT("REAL")] [NameVisible(false)] float IN2)
		{
            // With NaN in either input the comparison is false and IN1 is returned, for example
            // MIN(NaN, 1.0) gives NaN and MIN(1.0, NaN) gives 1.0.
            float MIN = IN1;
            if (IN2 < IN1)
            {
                MIN = IN2;
            }

            return MIN;
        }
        
		/// <summary>
		/// The function ENO control logic.
		/// </summary>
		/// <param name = "OUT">The smaller value of IN1 and IN2.</param>
		/// <param name = "IN1">1. first variable of type float to compare.</param>
		/// <param name = "IN2">2. seconde variable of type float to compare.</param>
        public unsafe static bool __Process_ENO(out float OUT, [VAR_INPUT("REAL")] [NameVisible(false)] float IN1, [VAR_INPUT("REAL")] [NameVisible(false)] float IN2)
        {
            // The output is written even when ENO turns out false, so callers must check the
            // return value before using OUT.
            OUT = __Process(IN1, IN2);

            // The float is reinterpreted as its bit pattern so that infinity and NaN can be tested
            // without float comparisons.
            uint IN1BinaryForm = *(uint*)(&IN1);
            uint IN2BinaryForm = *(uint*)(&IN2);

            return ((IN1BinaryForm & FWUtils.BinaryRepresentation.NonSignMask) != FWUtils.BinaryRepresentation.Infinity)
                    && ((IN1BinaryForm & FWUtils.BinaryRepresentation.NonSignMask) <= FWUtils.BinaryRepresentation.Infinity)
                    && ((IN2BinaryForm & FWUtils.BinaryRepresentation.NonSignMask) != FWUtils.BinaryRepresentation.Infinity)
                    && ((IN2BinaryForm & FWUtils.BinaryRepresentation.NonSignMask) <= FWUtils.BinaryRepresentation.Infinity);
        }
        #endregion
	}
}
