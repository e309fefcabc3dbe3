/*
 * Maps a WORD to BOOL: any nonzero value, such as 256, gives TRUE, and only 0 gives FALSE. ENO is
 * always TRUE.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("BOOL", IsInline = true)]
    public static class WORD_TO_BOOL
    {
        public static bool __Process([VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            return (IN != 0);
        }

        public static bool __Process_ENO(out bool OUT, [VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            OUT = (IN != 0);
            return true;
        }
    }
}
