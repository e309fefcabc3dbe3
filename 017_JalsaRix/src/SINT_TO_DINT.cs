/*
 * Widens a SINT to DINT through an implicit conversion. Every value from -128 to 127 fits exactly,
 * so ENO is always true.
 */
namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("DINT", IsInline = true)]
    public static class SINT_TO_DINT
    {
        public static int __Process([System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] sbyte IN)
        {
            return IN;
        }

        public static bool __Process_ENO(out int OUT, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT")] sbyte IN)
        {
            OUT = IN;
            return true;
        }
    }
}
