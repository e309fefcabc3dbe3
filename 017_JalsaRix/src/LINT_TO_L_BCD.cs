/*
 * Converts a LINT of up to sixteen decimal digits into packed BCD in an LWORD, lowest digit in the
 * lowest nibble. __Process returns the code; __Process_ENO writes it to OUT and returns false when
 * the value is out of range.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LWORD")]
    public class LINT_TO_L_BCD
    {
        [return: NameVisibleAttribute(false)]
        public static ulong __Process(
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LINT")]
                long IN)
        {
            // Out-of-range input keeps this value, which sets only the low 32 bits of the 64-bit
            // result.
            ulong OUT = uint.MaxValue;
            // Sixteen digits at 4 bits each fill all 64 bits: 9999999999999999 gives
            // 0x9999999999999999.
            if (IN >= 0 && IN <= 9999999999999999) //16 digits
            {
                OUT = 0;
                ulong nIN = (ulong)IN;
                for (int j = 0; nIN > 0; j += 4)
                {
                    // 1234 gives 0x4, then 0x34, 0x234 and 0x1234.
                    OUT |= ((nIN % 10) << j);
                    nIN /= 10;
                }
            }
            return OUT;
        }

        unsafe public static bool __Process_ENO(
            [return: VAR_OUTPUT("LWORD")]
            out ulong OUT,
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LINT")]
            long IN)
        {
            OUT = uint.MaxValue;
            bool bReturn = true;
            if (IN >= 0 && IN <= 9999999999999999) //16 digits
            {
                OUT = 0;
                ulong nIN = (ulong)IN;
                for (int j = 0; nIN > 0; j += 4)
                {
                    OUT |= ((nIN % 10) << j);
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
