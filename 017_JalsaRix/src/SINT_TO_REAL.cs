/*
 * Converts a SINT to REAL through an implicit conversion. Every value from -128 to 127 is exact in
 * single precision, so ENO is always true.
 */
namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("REAL", IsInline = true)]
    public static class SINT_TO_REAL
    {
        public static float __Process([System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] sbyte IN)
        {
            return IN;
        }

        public static bool __Process_ENO(out float OUT, [System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] sbyte IN)
        {
            OUT = IN;
            return true;
        }
    }
}
