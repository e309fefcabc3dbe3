/*
 * Converts a non-negative DINT to packed BCD, one decimal digit per 4-bit nibble with the lowest
 * digit in the lowest nibble. __Process returns the code; __Process_ENO writes it to OUT and
 * returns false for negative input.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LWORD")]
    public class DINT_TO_L_BCD
    {
        [return: NameVisibleAttribute(false)]
        public static ulong __Process(
            [VAR_INPUT("DINT")]
            [NameVisibleAttribute(false)]
                int IN)
        {
            // Negative input keeps this value, which has only the low 32 bits set.
            ulong OUT = uint.MaxValue;
            if (IN >= 0) //max 10 digits
            {
                OUT = 0;
                ulong nIN = (ulong)IN;
                // Each pass moves the last decimal digit into the next nibble: 1234 gives 0x1234,
                // and 0 skips the loop and stays 0.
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
            [VAR_INPUT("DINT")]
            int IN)
        {
            OUT = uint.MaxValue;
            bool bReturn = true;
            if (IN >= 0) //max 10 digits
            {
                OUT = 0;
                ulong nIN = (ulong)IN;
                for (int j = 0; nIN > 0; j += 4)
                {
                    OUT = OUT | (nIN % 10) << j;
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
