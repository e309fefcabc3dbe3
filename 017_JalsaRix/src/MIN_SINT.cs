/*-----------------------------------------------------------------------------------------
 * Description:   Min function for data type SINT.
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
    /// SINT-only variant. It has no ENO overload because every sbyte input is valid.
    /// </summary>
    [FUNCTION("SINT")]	
    public class MIN_SINT
    {
        #region Process input

        /// <summary>
        /// The function processing logic.
        /// </summary>
        /// <param name = "IN1">1. first variable of type sbyte to compare.</param>
        /// <param name = "IN2">2. seconde variable of type sbyte to compare.</param>
        /// <returns>The smaller value of IN1 and IN2.</returns>
        public static sbyte __Process([NameVisible(false)] [VAR_INPUT("SINT")] sbyte IN1, [VAR_INPUT("SINT")] [NameVisible(false)] sbyte IN2)
        {
            // On a tie IN1 is returned; for integers the result is the same either way.
            sbyte MIN = IN1;
            if (IN2 < IN1)
            {
                MIN = IN2;
            }

            return MIN;
        }
		#endregion
	}
}
