/*
 * Declares a DINT-typed inline function whose TIME input is carried as an unsigned 32-bit integer.
 */
namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("DINT", IsInline = true)]
    public static class TIME_TO_DINT
    {
        public static int __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("TIME")] uint IN)
        {
            return 0;
        }
    }
}
