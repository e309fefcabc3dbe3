/*
 * Decodes a packed BCD DWORD into its decimal value, reading nibbles from the lowest up. A nibble
 * above 9 makes __Process return -1, and makes __Process_ENO return false with OUT left at -1.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LINT")]
    public class D_BCD_TO_LINT
    {
        [return: NameVisibleAttribute(false)]
        public static long __Process(
            [VAR_INPUT("DWORD")]
            [NameVisibleAttribute(false)]
                uint IN)
        {
            long OUT = -1;
            uint HELP = 0;
            uint HELP2 = 0;
            uint FAK = 1;
            while (IN != 0)
            {
                // Nibbles are weighted 1, 10, 100 and so on: 0x1234 gives 4 + 30 + 200 + 1000 =
                // 1234, and an IN of 0 gives 0.
                HELP2 = IN & 0xF;
                if (HELP2 > 9)
                    return OUT;
                HELP += HELP2 * FAK;
                FAK *= 10;
                IN >>= 4;
            }
            // Eight digits reach at most 99999999, so any input with valid nibbles passes this
            // test.
            if (HELP <= int.MaxValue)
                OUT = HELP;
            return OUT;
        }

        unsafe public static bool __Process_ENO(
         [return: VAR_OUTPUT("LINT")]
            out long OUT,
            [VAR_INPUT("DWORD")]
            [NameVisibleAttribute(false)]
                uint IN)
        {
            OUT = -1;
            uint HELP = 0;
            uint HELP2 = 0;
            uint FAK = 1;
            bool bReturn = true;
            while (IN != 0)
            {
                HELP2 = IN & 0xF;
                if (HELP2 > 9)
                {
                    bReturn = false;
                    break;
                }
                HELP += HELP2 * FAK;
                FAK *= 10;
                IN >>= 4;
            }
            // A break leaves a partial sum in HELP, so OUT is only taken from it when every nibble
            // was valid.
            if (bReturn == true)
            {
                OUT = HELP;
            }
            return bReturn;
        }

    };
}
