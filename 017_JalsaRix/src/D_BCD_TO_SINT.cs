/*
 * Decodes a packed BCD DWORD into a SINT, one decimal digit per nibble from the least significant
 * end, and rejects any nibble above 9 or any result above 127. __Process signals failure only by
 * returning -1, while __Process_ENO returns false and sets OUT to -1.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;
using System.Diagnostics.CodeAnalysis;

namespace JalsaRix
{
    /// <summary>
    /// Converts values from one type to another
    /// </summary>
    [FUNCTION("SINT")]
    public class D_BCD_TO_SINT
    {
        /// <summary>
        /// Generated cod and marshaling of function SByte __Process(UInt32 IN)
        /// </summary>
        public static SByte __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
        {
            SByte OUT = -1;
            UInt32 sum = 0;

            UInt32 tempHalfNibble = 0;
            UInt32 BCDPlace = 1;

            // Each pass adds the low nibble times BCDPlace (1, 10, 100, ...) and drops that
            // nibble, so 0x127 becomes 7 + 20 + 100 = 127.
            while (IN != 0)
            {
                tempHalfNibble = IN & 0xf;
                if (tempHalfNibble > 9)
                {
                    return OUT;
                }

                sum += tempHalfNibble * BCDPlace;
                BCDPlace *= 10;

                IN >>= 4;
            }

            if (sum <= 127) {
                OUT = (SByte) sum;
            }

            return OUT;
        }
        #region Generated FUNCTION __Process_ENO method

		/// <summary>
		/// Generated cod and marshaling of function bool __Process_ENO(out SByte OUT, UInt32 IN)
		/// </summary>
		public static bool __Process_ENO(out SByte OUT, [NameVisible(false), VAR_INPUT("DWORD")] UInt32 IN)
        {
	        bool eno = true;
	        OUT = -1;
	        UInt32 sum = 0;

	        UInt32 tempHalfNibble = 0;	
	        UInt32 BCDPlace = 1;

			while (IN != 0)
			{
				tempHalfNibble = IN & 0xf;
		    
      	    	if (tempHalfNibble > 9)
       	     	{
					eno = false;
					break;
       	     	}

       	     	sum += tempHalfNibble * BCDPlace;
       	     	BCDPlace *=10;
            
       	     	IN >>= 4;
        	}

			// 0x128 decodes to 128 and fails here. The -1 result can never come from a valid
			// decode, because the BCD input here carries no sign.
			if (sum > 127) {
				eno = false;
			}
       	 	
	        if (eno)
	        {
		        OUT = (SByte)sum;
	        }
	        else
	        {
		        OUT = -1;
	        }
	        return eno;
        }
        #endregion
    }
}
