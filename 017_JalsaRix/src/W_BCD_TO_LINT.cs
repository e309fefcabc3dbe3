/*
 * Decodes a packed BCD WORD into a LINT, reading four nibbles from the lowest up. A nibble above 9
 * makes __Process return -1, and makes __Process_ENO return false with OUT set to -1.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LINT")]
    public class W_BCD_TO_LINT
    {
        [return: NameVisibleAttribute(false)]
        public static long __Process(
            [VAR_INPUT("WORD")]
            [NameVisibleAttribute(false)]
                ushort IN)
        {
            long OUT = -1;
            uint HELP = 0;
            uint HELP2 = 0;
            uint FAK = 1;
            while (IN != 0)
            {
                // Nibbles are weighted 1, 10, 100 and 1000: 0x0407 gives 7 + 0 + 400 + 0 = 407.
                HELP2 = IN & 0xFu;
                if (HELP2 > 9)
                    return OUT;
                HELP += HELP2 * FAK;
                FAK *= 10;
                // The cast is needed because shifting a ushort yields an int.
                IN = (ushort)(IN >> 4);
            }

            // Four digits give at most 9999, so any input with valid nibbles passes this test.
            if (HELP <= int.MaxValue)
                OUT = HELP;
            return OUT;

        }

        unsafe public static bool __Process_ENO(
         [return: VAR_OUTPUT("LINT")]
            out long OUT,
            [VAR_INPUT("WORD")]
            [NameVisibleAttribute(false)]
                ushort IN)
        {
            uint HELP = 0;
            uint HELP2 = 0;
            uint FAK = 1;
            bool bReturn = true;
            while (IN != 0)
            {
                HELP2 = IN & 0xFu;
                if (HELP2 > 9)
                {
                    bReturn = false;
                    break;
                }
                HELP += HELP2 * FAK;
                FAK *= 10;
                IN = (ushort)(IN >> 4);
            }

            // A break leaves only a partial sum in HELP, so bReturn is checked too. Both branches
            // assign OUT, which satisfies the out parameter.
            if ((HELP <= int.MaxValue) && (bReturn == true))
            {
                OUT = HELP;
            }
            else
            {
                OUT = -1;
                bReturn = false;
            }
            return bReturn;
        }

    };
}
