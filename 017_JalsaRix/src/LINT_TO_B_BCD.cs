/*
 * Converts a LINT from 0 to 99 into two-digit packed BCD in a byte. __Process returns the code;
 * __Process_ENO writes it to OUT and returns false for values outside that range.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("BYTE")]
    public class LINT_TO_B_BCD
    {
        [return: NameVisibleAttribute(false)]
        public static byte __Process(
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LINT")]
                long IN)
        {
            byte OUT = 0xff;
            // Two decimal digits fill the byte's two nibbles, so 99 gives 0x99; input outside 0 to
            // 99 keeps 0xFF.
            if (IN >= 0 && IN <= 99)
            {
                OUT = 0;
                // The range check above keeps this narrowing from losing bits.
                byte nIN = (byte)IN;
                for (sbyte j = 0; nIN > 0; j += 4)
                {
                    // The shift yields an int, so each pass casts back to byte: 42 gives 0x02 and
                    // then 0x42.
                    OUT = (byte)(OUT | ((nIN % 10) << j));
                    nIN /= 10;
                }
            }
            return OUT;
        }

        unsafe public static bool __Process_ENO(
            
            [return: VAR_OUTPUT("BYTE")]
            out byte OUT,
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LINT")]
            long IN)
        {
            OUT = 0xff;
            bool bReturn = true;
            if (IN >= 0 && IN <= 99)
            {
                OUT = 0;
                byte nIN = (byte)IN;
                for (sbyte j = 0; nIN > 0; j += 4)
                {
                    OUT = (byte)(OUT | ((nIN % 10) << j));
                    nIN /= 10;
                }
            }
            else
            {
                bReturn = false;
            }
            return bReturn;
        }
    };
}
