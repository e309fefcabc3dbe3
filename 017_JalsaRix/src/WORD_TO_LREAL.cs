/*
 * Converts a WORD to LREAL by implicit widening. Every value from 0 to 65535 is exact in a double,
 * and ENO is always TRUE.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LREAL", IsInline = true)] 
    public static class WORD_TO_LREAL
    {

        public static double __Process([VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            return IN;
        }

        public static bool __Process_ENO(out double OUT, [VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            OUT = IN;
            return true;
        }
    }
}
