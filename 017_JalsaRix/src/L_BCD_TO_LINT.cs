/*
 * Decodes packed BCD in a 64-bit word into a LINT, one nibble at a time from the lowest. A nibble
 * above 9 makes __Process return -1, and makes __Process_ENO return false with OUT set to -1.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LINT")]
    public class L_BCD_TO_LINT
    {
        [return: NameVisibleAttribute(false)]
        public static long __Process(
            [VAR_INPUT("LWORD")]
            [NameVisibleAttribute(false)]
                ulong IN)
        {
            long OUT = -1;
            ulong HELP = 0;
            ulong HELP2 = 0;
            ulong FAK = 1;
            while (IN != 0)
            {
                // Nibbles are weighted 1, 10, 100 and so on: 0x4096 gives 6 + 90 + 0 + 4000 =
                // 4096.
                HELP2 = IN & 0xF;
                if (HELP2 > 9)
                    return OUT;
                HELP += HELP2 * FAK;
                FAK *= 10;
                IN >>= 4;
            }
            // Sixteen BCD digits top out at 9999999999999999, below long.MaxValue, so only a bad
            // nibble yields -1 here.
            if (HELP <= long.MaxValue)
                OUT = (long)HELP;
            return OUT;
        }

        unsafe public static bool __Process_ENO(
         [return: VAR_OUTPUT("LINT")]
            out long OUT,
            [VAR_INPUT("LWORD")]
            [NameVisibleAttribute(false)]
                ulong IN)
        {
            ulong HELP = 0;
            ulong HELP2 = 0;
            ulong FAK = 1;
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
            // Both branches assign OUT, which satisfies the out parameter without an earlier
            // assignment.
            if ((HELP <= long.MaxValue) && (bReturn == true))
            {
                OUT = (long)HELP;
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
