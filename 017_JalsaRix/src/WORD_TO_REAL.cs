/*
 * Converts a WORD to REAL. A float's 24-bit significand holds every value up to 65535 exactly, and
 * ENO is always TRUE.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("REAL", IsInline = true)] 
    public static class WORD_TO_REAL
    {
        public static float __Process([VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            return IN;
        }

        public static bool __Process_ENO(out float OUT, [VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            OUT = IN;
            return true;
        }
    }
}
