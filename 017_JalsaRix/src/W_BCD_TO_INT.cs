/*
 * Decodes a 16-bit packed BCD word into a signed INT. It reads one 4-bit digit per step from the
 * low end and weights the digits by 1, 10, 100 and 1000. A nibble above 9 gives -1, and the ENO
 * variant then also returns false.
 */
using System;
using System.Iec61131Lib;
using Iec61131Lib = System.Iec61131Lib;

// returns IN values according to BCD or error codes
// in the case of an error the OUT parameter will be "-1"

namespace JalsaRix
{
    [Iec61131Lib.FUNCTION("INT")]
    public class W_BCD_TO_INT
    {
        public static Int16 __Process([Iec61131Lib.VAR_INPUT("WORD"),NameVisibleAttribute(false)] UInt16 IN)
        {
            Int16 OUT = -1;
            UInt16 temp = 0;
            UInt16 digital = 0;
            UInt16 digit = 1;
            
            // The loop ends once the remaining bits are zero, so leading zero digits are skipped
            // and an input of 0 yields 0.
            while (IN != 0x0)
            {
                digital = (UInt16)(IN & 0xF);
                
                if (digital <= 9)
                {
                    // Example: 0x1234 yields digits 4, 3, 2 and 1, so temp = 4 + 30 + 200 + 1000 =
                    // 1234.
                    temp = (UInt16)(temp + (digital * digit));
                    digit *= 10;
                    IN = (UInt16) (IN >> 4);
                }
                else
                    return OUT;  // error value
            }

            //saturation for INT and SINT actual implementation
            if (temp <= Int16.MaxValue)
                OUT = (Int16)temp;

            return OUT;
        }

        public static bool __Process_ENO(out Int16 OUT,
                        [Iec61131Lib.VAR_INPUT("WORD"),NameVisibleAttribute(false)] UInt16 IN)    
        {
            UInt16 temp = 0;
            UInt16 digital = 0;
            UInt16 digit = 1;
			bool result = true;

			while (IN != 0x0)
            {
                digital = (UInt16)(IN & 0xF);

                if (digital <= 9)
                {
                    temp = (UInt16)(temp + (digital * digit));
                    digit *= 10;
                    IN = (UInt16)(IN >> 4);
                }
                else
                {
					result = false;
					break;
				}
            }

			// Four digits reach at most 9999, so only a digit above 9 that broke the loop leads to
			// -1 here.
			if (temp <= Int16.MaxValue && result == true)
			{
				OUT = (Int16)temp;
				
			}
			else
			{
				OUT = -1;
				result = false;
			}
			
			return result;
        }

    }

}
