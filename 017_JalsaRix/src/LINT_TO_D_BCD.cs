/*
 * Converts a LINT from 0 to 99999999 into packed BCD in a DWORD, lowest digit in the lowest
 * nibble. __Process returns the code; __Process_ENO writes it to OUT and returns false when the
 * value is out of range.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("DWORD")]
    public class LINT_TO_D_BCD
    {
        [return: NameVisibleAttribute(false)]
        public static uint __Process(
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LINT")]
                long IN)
        {
            uint OUT = uint.MaxValue;
            // Eight digits fill all 32 bits, so 99999999 gives 0x99999999; input outside the range
            // keeps uint.MaxValue.
            if (IN >= 0 && IN <= 99999999) //8 digits
            {
                OUT = 0;
                // The range check keeps this cast to 32 bits exact.
                uint nIN = (uint)IN;
                for (int j = 0; nIN > 0; j += 4)
                {
                    // 305 gives 0x5, then 0x05, then 0x305.
                    OUT |= ((nIN % 10) << j);
                    nIN /= 10;
                }
            }
            return OUT;
        }

        unsafe public static bool __Process_ENO(
            [return: VAR_OUTPUT("DWORD")]
            out uint OUT,
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LINT")]
            long IN)
        {
            OUT = uint.MaxValue;
            bool bReturn = true;
            if (IN >= 0 && IN <= 99999999) //8 digits
            {
                OUT = 0;
                uint nIN = (uint)IN;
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
