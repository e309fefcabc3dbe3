/*
 * Declares the inline ANY_BIT function SHL, whose entry point takes its result, an ANY_BIT input
 * IN and an ANY_INT count N, each as a by-reference Any.
 */
namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("ANY_BIT", IsInline = true)]
    public static class SHL
    {
        public static void __Process(ref System.Iec61131Lib.Any SHL, [System.Iec61131Lib.VAR_INPUT("ANY_BIT", true)] ref System.Iec61131Lib.Any IN, [System.Iec61131Lib.VAR_INPUT("ANY_INT", true)] ref System.Iec61131Lib.Any N)
        {
        }
    }
}
