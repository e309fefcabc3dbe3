/*
 * Converts a SINT to DWORD. The cast sign-extends and then reinterprets the bits, so -1 becomes
 * 4294967295.
 */
namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("DWORD", IsInline = true)]
    public static class SINT_TO_DWORD
    {
        public static uint __Process([System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] sbyte IN)
        {
            return (uint)IN;
        }

        public static bool __Process_ENO(out uint OUT, [System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] sbyte IN)
        {
            OUT = (uint)IN;
            // The ENO overload reports success for every input, negatives included.
            return true;
        }
    }
}
