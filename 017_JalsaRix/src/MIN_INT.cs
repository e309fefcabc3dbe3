/*-----------------------------------------------------------------------------------------
 * Description:   Min function for data type INT.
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
	/// INT-only variant. Every short input is valid, so it has no ENO overload.
	/// </summary>
	[FUNCTION("INT")]
	public class MIN_INT
	{
        #region Process input

        /// <summary>
        /// The function processing logic.
        /// </summary>
        /// <param name = "IN1">1. first variable of type short to compare.</param>
        /// <param name = "IN2">2. seconde variable of type short to compare.</param>
        /// <returns>The smaller value of IN1 and IN2.</returns>
        public static short __Process([VAR_INPUT("INT")] [NameVisible(false)] short IN1, [VAR_INPUT("INT")] [NameVisible(false)] short IN2)
        {
            // IN1 is kept unless IN2 is strictly smaller.
            short MIN = IN1;
            if (IN2 < IN1)
            {
                MIN = IN2;
            }

            return MIN;
        }
        #endregion
	}
}
