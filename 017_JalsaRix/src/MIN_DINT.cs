/*-----------------------------------------------------------------------------------------
 * Description:   Min function for data type DINT.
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
    /// DINT-only variant. It has no ENO overload because every int input is valid.
    /// </summary>
    [FUNCTION("DINT")]	
    public class MIN_DINT
    {
        #region Process input

		/// <summary>
		/// The function processing logic.
		/// </summary>
		/// <param name = "IN1">1. first variable of type int to compare</param>
		/// <param name = "IN2">2. seconde variable of type int to compare</param>
        /// <returns>The smaller value of IN1 and IN2.</returns>
		public static int __Process([NameVisible(false)] [VAR_INPUT("DINT")] int IN1, [VAR_INPUT("DINT")] [NameVisible(false)] int IN2)
		{
            // On a tie IN1 is returned.
            int MIN = IN1;
            if (IN2 < IN1)
            {
                MIN = IN2;
            }

            return MIN;
        }
        #endregion
	}
}
