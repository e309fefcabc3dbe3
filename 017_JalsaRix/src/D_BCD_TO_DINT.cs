/*
 * Decodes a packed BCD DWORD into a DINT, reading one 4-bit digit per step from the lowest nibble
 * upward and weighting it by 1, 10, 100 and so on. __Process returns -1 as soon as a nibble above
 * 9 appears, and __Process_ENO reports the same cases through its return value while leaving OUT
 * at -1.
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
    [FUNCTION("DINT")]
    public class D_BCD_TO_DINT
    {
        public static Int32 __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
        {
            Int32 OUT = -1;
            UInt32 sum = 0;

            UInt32 tempHalfNibble = 0;
            UInt32 BCDPlace = 1;

            // The loop stops once the remaining bits are zero, so at most eight nibbles are read;
            // 0x1234 gives 4 + 3*10 + 2*100 + 1*1000 = 1234.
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
            if (sum <= 0x7fffffff) {
                OUT = (Int32) sum;
            }

            return OUT;
        }

        #region Generated FUNCTION __Process_ENO method

        /// <summary>
        /// Generated cod and marshaling of function bool __Process_ENO(out DINT OUT, DWORD IN)
        /// </summary>
        public static bool __Process_ENO(out Int32 OUT, [NameVisible(false), VAR_INPUT("DWORD")] UInt32 IN)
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
					// A nibble from A to F makes the whole input invalid, so sum is not used and
					// OUT keeps -1.
					eno = false;
					break;
       	     	}

       	     	sum += tempHalfNibble * BCDPlace;
       	     	BCDPlace *=10;
            
       	     	IN >>= 4;
        	}

			if (sum > 0x7fffffff)
			{
				eno = false;
			}

			if (eno)
			{
				OUT = (Int32)sum;
			}

			return eno;
        }
        #endregion
    }
}
