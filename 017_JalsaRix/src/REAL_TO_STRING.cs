/*-----------------------------------------------------------------------------------------
 * Description: Converts a real parameter to a string.
 *-----------------------------------------------------------------------------------------*/
using System;
using System.Iec61131Lib;
using System.Diagnostics;

namespace JalsaRix
{
		#pragma warning disable 1591
		/// <summary>
		/// The conversion and its formatting are left to FWUtils.ValueToString, driven by FORMAT.
		/// </summary>
		[FUNCTION("STRING")]
		public class REAL_TO_STRING
		{
			#region Process input
		
			/// <summary>
			/// Converts a real parameter to a string
			/// </summary>
			/// <param name = "REAL_TO_STRING">of type STRING. Stores the output string.</param>
			/// <param name = "IN">of type REAL. Stores the input real to convert.</param>
			/// <param name = "FORMAT">String giveing the format description</param>
			public unsafe static void __Process(ref IecStringEx REAL_TO_STRING, [VAR_INPUT("REAL")] float IN, 
			                                                                     [VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
            {
                // The input is passed as a pointer so that one shared formatter can serve every
                // IEC type, with the type given as REAL.
                float* pF = &IN;
                // This variant ignores whether the conversion succeeded.
                FWUtils.ValueToString(ref REAL_TO_STRING, FWUtils.IecType.REAL, ref FORMAT, pF);
            }         
			#region ENO variant
		
			/// <summary>
			/// Converts a real parameter to a string
			/// </summary>
			/// <param name = "REAL_TO_STRING">of type STRING. Stores the output string.</param>
			/// <param name = "IN">of type REAL. Stores the input real to convert.</param>
			/// <param name = "FORMAT">String giveing the format description</param>
            public unsafe static bool __Process_ENO(ref IecStringEx REAL_TO_STRING,
                                                    [VAR_INPUT("REAL")] float IN,
                                                    [VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
            {
                // The success of the conversion is reported by the formatter through its out
                // parameter and is returned as ENO.
                bool result;
                float* pRealOut = &IN;
                FWUtils.ValueToString(out result, ref REAL_TO_STRING, FWUtils.IecType.REAL, ref FORMAT, pRealOut);
                return result;
            }
            #endregion
            #endregion
		}
}
