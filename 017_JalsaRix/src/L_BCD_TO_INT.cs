/*
 * Decodes packed BCD in a 64-bit word into an INT, one nibble at a time from the lowest. __Process
 * returns -1 for a nibble above 9 or for a value above 32767. __Process_ENO returns false in both
 * of these cases and sets OUT to -1.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("INT")]
    public class L_BCD_TO_INT
    {
        [return: NameVisibleAttribute(false)]
        public static Int16 __Process(
            [VAR_INPUT("LWORD")]
            [NameVisibleAttribute(false)]
                ulong IN)
        {
            Int16 OUT = -1;
            ulong HELP = 0;
            ulong HELP2 = 0;
            ulong FAK = 1;
            while (IN != 0)
            {
                // Each valid nibble adds its digit times the current power of ten: 0x1234 gives 4
                // + 30 + 200 + 1000 = 1234.
                HELP2 = IN & 0xF;
                if (HELP2 > 9)
                    return OUT;
                HELP += HELP2 * FAK;
                FAK *= 10;
                IN >>= 4;
            }
            // Codes beyond INT range are rejected: 0x32768 decodes to 32768, one past
            // Int16.MaxValue, and yields -1.
            if (HELP <= (ulong)Int16.MaxValue)
                OUT = (Int16)HELP;
            return OUT;
        }

        unsafe public static bool __Process_ENO(
         [return: VAR_OUTPUT("INT")]
            out Int16 OUT,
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
            // After a break, HELP holds only a partial sum, so bReturn must be checked along with
            // the range.
            if (HELP <= (ulong)Int16.MaxValue && bReturn == true)
            {
                OUT = (Int16)HELP;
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
