/*
 * Passes a WORD through as UINT. Both are 16-bit unsigned, so IN is returned unchanged and ENO is
 * always TRUE.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("UINT", IsInline = true)] 
    public static class WORD_TO_UINT
    {
        public static ushort __Process([VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            return IN;
        }

        public static bool __Process_ENO(out ushort OUT, [VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            OUT = IN;
            return true;
        }
    }
}
