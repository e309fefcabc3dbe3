/*
 * Decodes packed BCD in a 64-bit word into a SINT, one nibble at a time from the lowest. __Process
 * returns -1 for a nibble above 9 or for a value above 127. __Process_ENO returns false in both of
 * these cases and sets OUT to -1.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("SINT")]
    public class L_BCD_TO_SINT
    {
        [return: NameVisibleAttribute(false)]
        public static sbyte __Process(
            [VAR_INPUT("LWORD")]
            [NameVisibleAttribute(false)]
                ulong IN)
        {
            sbyte OUT = -1;
            ulong HELP = 0;
            ulong HELP2 = 0;
            ulong FAK = 1;
            while (IN != 0)
            {
                // Each valid nibble adds its digit times the current power of ten: 0x95 gives 5 +
                // 90 = 95.
                HELP2 = IN & 0xF;
                if (HELP2 > 9)
                    return OUT;
                HELP += HELP2 * FAK;
                FAK *= 10;
                IN >>= 4;
            }
            // Codes beyond SINT range are rejected: 0x128 decodes to 128, one past sbyte.MaxValue,
            // and yields -1.
            if (HELP <= (ulong)sbyte.MaxValue)
                OUT = (sbyte)HELP;
            return OUT;
        }

        unsafe public static bool __Process_ENO(
         [return: VAR_OUTPUT("SINT")]
            out sbyte OUT,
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
            // Both branches assign OUT, and a break leaves a partial HELP, so both conditions are
            // needed.
            if ((HELP <= (ulong)sbyte.MaxValue) && (bReturn == true))
            {
                OUT = (sbyte)HELP;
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
