/*
 * Converts a LINT from 0 to 9999 into four-digit packed BCD in a WORD. __Process returns the code;
 * __Process_ENO writes it to OUT and returns false for values outside that range.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("WORD")]
    public class LINT_TO_W_BCD
    {
        [return: NameVisibleAttribute(false)]
        public static ushort __Process(
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LINT")]
                long IN)
        {
            // The code is built in a uint so the shifts and OR stay in one type, then narrowed on
            // return; 9999 gives 0x9999.
            uint OUT = 0xffff;
            if (IN >= 0 && IN <= 9999)
            {
                OUT = 0;
                uint nIN = (uint)IN;
                for (int j = 0; nIN > 0; j += 4)
                {
                    OUT |= ((nIN % 10) << j);
                    nIN /= 10;
                }
            }
            return (ushort)OUT;
        }

        unsafe public static bool __Process_ENO(
            [return: VAR_OUTPUT("WORD")]
            out ushort OUT,
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LINT")]
            long IN)
        {
            OUT = 0xffff;
            bool bReturn = true;
            // Out-of-range input, negatives included, leaves 0xFFFF in OUT and returns false.
            if (IN >= 0 && IN <= 9999)
            {
                OUT = 0;
                uint nIN = (uint)IN;
                for (short j = 0; nIN > 0; j += 4)
                {
                    OUT = (ushort)(OUT | ((nIN % 10) << j));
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
