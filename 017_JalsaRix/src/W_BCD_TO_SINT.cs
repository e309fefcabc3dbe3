/*
 * Decodes a 16-bit packed BCD word into a signed SINT by adding each low nibble times 1, 10, 100
 * and 1000. A nibble above 9 or a decoded value above 127 gives -1, and the ENO variant then also
 * returns false.
 */
using System;
using System.Iec61131Lib;
using Iec61131Lib = System.Iec61131Lib;

// returns IN values according to BCD or error codes
// in the case of an error the OUT parameter will be "-1"

namespace JalsaRix
{
    [Iec61131Lib.FUNCTION("SINT")]
    public class W_BCD_TO_SINT
    {
        public static sbyte __Process([Iec61131Lib.VAR_INPUT("WORD"),NameVisibleAttribute(false)] UInt16 IN)
        {
            sbyte OUT = -1;
            UInt16 temp = 0;
            UInt16 digital = 0;
            UInt16 digit = 1;
            
            while (IN != 0x0)
            {
                digital = (UInt16)(IN & 0xF);

                if (digital <= 9)
                {
                    // Example: 0x0127 adds 7 + 20 + 100 = 127, the largest value that passes the
                    // SINT check. temp stays within UInt16 because four digits reach at most 9999.
                    temp = (UInt16)(temp + (digital * digit));
					digit *= 10;
					IN = (UInt16)(IN >> 4);
                 }
                else
                    return OUT;  // error value
            }

            //saturation for INT and SINT actual implementation            
            if (temp <= SByte.MaxValue)
                OUT = (sbyte)temp;

            return OUT;
        }

        public static bool __Process_ENO(out sbyte OUT, [Iec61131Lib.VAR_INPUT("WORD"),NameVisibleAttribute(false)] UInt16 IN)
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
                    // break keeps the partial sum in temp, but result being false sends the check
                    // below to the -1 branch.
                    result = false;
                    break;
                }        
            }

            // A bad digit and an oversized result such as 0x0128 (128) both end in OUT = -1 and
            // false.
            if (temp <= SByte.MaxValue && result == true)
            {
                OUT =  (sbyte)temp;
                
            }
            else
            {
                OUT =  -1;
                result = false;
            }

            return result;
        }

    }
}
