/*
 * Converts a SINT to LWORD. The cast sign-extends to 64 bits, so -1 becomes 18446744073709551615.
 */
namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("LWORD", IsInline = true)]
    public static class SINT_TO_LWORD
    {
        public static ulong __Process([System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] sbyte IN)
        {
            return (ulong)IN;
        }

        public static bool __Process_ENO(out ulong OUT, [System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] sbyte IN)
        {
            OUT = (ulong)IN;
            // The ENO overload reports success for every input, the wrapped negatives included.
            return true;
        }
    }
}
