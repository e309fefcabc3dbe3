/*-----------------------------------------------------------------------------------------
 * Description: 'NotEqual' function for strings.
 * 
 *-----------------------------------------------------------------------------------------*/
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    #pragma warning disable 1591
    /// <summary>
    /// Returns TRUE when FWUtils.StringCompare reports any difference. It has no ENO variant, and
    /// lengths are not checked separately.
    /// </summary>
    [FUNCTION("BOOL")]
	public class NE_STRING
	{
        #region ENO Variant
        /// <summary>
		/// Returns "True", if the string contents are not identical, otherwise "False".
        /// </summary>
        /// <param name = "IN1">IN1 of type STRING.Stores the first string of to compare.</param>
        /// <param name = "IN2">IN2 of type STRING.Stores the second string of to compare.</param>
		/// <returns>
		/// TRUE: The string1 and string2 do not have identical content.
		/// FALSE: The string1 and string2 have same content.
		/// </returns>
        /// <seealso cref = "EQ"/>
        /// <seealso cref = "NE_STRING"/>
        /// <seealso cref = "LT_STRING"/>
        /// <seealso cref = "LEN_STRING"/>
		public unsafe static bool __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN1, [VAR_INPUT("STRING", true)] ref IecStringEx IN2)
		{
            // The comparison reads the strings through their buffers, so its result depends only
            // on what FWUtils.StringCompare sees there.
            bool result = false;
            if (FWUtils.StringCompare(IN1.GetIecString(), IN2.GetIecString()) != 0)
            {
                result  = true;
            }
            return result;
        }
        #endregion
	}
}
