/*
 * Converts a non-negative SINT to packed BCD in an LWORD, one decimal digit per nibble with the
 * lowest digit first. __Process returns the code; __Process_ENO writes it to OUT and returns false
 * for negative input.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LWORD")]
    public class SINT_TO_L_BCD
    {
        [return: NameVisibleAttribute(false)]
        public static ulong __Process(
            [VAR_INPUT("SINT")]
            [NameVisibleAttribute(false)]
                sbyte IN)
        {
            // Negative input keeps this value, with all 64 bits set.
            ulong OUT = ulong.MaxValue;
            if (IN >= 0) //max 3 digits
            {
                OUT = 0;
                ulong nIN = (ulong)IN;
                // Digits go into successive nibbles, lowest first: 127, the largest SINT, gives
                // 0x127.
                for (int j = 0; nIN > 0; j += 4)
                {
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
            [VAR_INPUT("SINT")]
            sbyte IN)
        {
            OUT = ulong.MaxValue;
            bool bReturn = true;
            if (IN >= 0) //max 3 digits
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
