/*
 * Decodes a packed BCD DWORD into an INT by adding each low nibble times its decimal place value
 * and then shifting the input right by four bits. Both methods give -1 for a nibble above 9 or for
 * a decoded value above 32767, and __Process_ENO also returns false in those cases.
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
    [FUNCTION("INT")]
    public class D_BCD_TO_INT
    {
        /// <summary>
        /// Generated cod and marshaling of function Int16 __Process(UInt32 IN)
        /// </summary>
        public static Int16 __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
        {
            Int16 OUT = -1;
            UInt32 sum = 0;

            UInt32 tempHalfNibble = 0;
            UInt32 BCDPlace = 1;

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

            // Eight BCD digits can decode to as much as 99999999, so the INT range is checked
            // here: 0x40000 decodes to 40000 and yields -1.
            if (sum <= 32767) {
                OUT = (Int16) sum;
            }

            return OUT;
        }
        
        #region Generated FUNCTION __Process_ENO method

        /// <summary>
        /// Generated cod and marshaling of function bool __Process_ENO(out Int16 OUT, UInt32 IN)
        /// </summary>
        public static bool __Process_ENO(out Int16 OUT, [NameVisible(false), VAR_INPUT("DWORD")] UInt32 IN)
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
					// Leaving the loop early keeps the partial sum, but eno is already false, so
					// OUT is never assigned from it.
					break;
       	     	}

       	     	sum += tempHalfNibble * BCDPlace;
       	     	BCDPlace *=10;
            
       	     	IN >>= 4;
        	}
    
			if (sum > 32767)
			{
				eno = false;
			}

			if (eno)
			{
				OUT = (Int16)sum;
			}

			return eno;
        }

        #endregion
    }
}
