/*
 * Maps a SINT to BOOL, giving true for any nonzero value, so -1 and 5 both give true. The ENO
 * overload always succeeds.
 */
namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("BOOL", IsInline = true)]
    public static class SINT_TO_BOOL
    {
        public static bool __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT")] sbyte IN)
        {
            return IN != 0;
        }

        public static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT")] sbyte IN)
        {
            OUT = IN != 0;
            return true;
        }
    }
}
