/*
 * Decodes packed BCD in a 64-bit word into a DINT, one nibble at a time from the lowest. __Process
 * returns -1 for a nibble above 9 or for a value above int.MaxValue. __Process_ENO returns false
 * in both of these cases and sets OUT to -1.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("DINT")]
    public class L_BCD_TO_DINT
    {
        [return: NameVisibleAttribute(false)]
        public static int __Process(
            [VAR_INPUT("LWORD")]
            [NameVisibleAttribute(false)]
                ulong IN)
        {
            int OUT = -1;
            ulong HELP = 0;
            ulong HELP2 = 0;
            ulong FAK = 1;
            while (IN != 0)
            {
                // Digit weights grow 1, 10, 100 and so on: 0x905 gives 5 + 0 + 900 = 905.
                HELP2 = IN & 0xF;
                if (HELP2 > 9)
                    return OUT;
                HELP += HELP2 * FAK;
                FAK *= 10;
                IN >>= 4;
            }
            // Sixteen digits can reach 9999999999999999, so large codes are rejected here:
            // 0x2147483648 decodes to 2147483648, one past int.MaxValue, and yields -1.
            if (HELP <= int.MaxValue)
                OUT = (int)HELP;
            return OUT;
        }

        unsafe public static bool __Process_ENO(
         [return: VAR_OUTPUT("DINT")]
            out int OUT,
            [VAR_INPUT("LWORD")]
            [NameVisibleAttribute(false)]
                ulong IN)
        {
            OUT = -1;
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
            // A break leaves only a partial sum in HELP, so the nibble check must hold as well as
            // the range.
            if (HELP <= int.MaxValue &&  bReturn == true)
            {
                OUT = (int)HELP;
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
