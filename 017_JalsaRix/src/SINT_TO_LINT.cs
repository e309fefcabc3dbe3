/*
 * Widens a SINT to LINT through an implicit conversion. Every SINT value is represented exactly,
 * so the ENO overload always reports true.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("LINT", IsInline = true)]
    public static class SINT_TO_LINT
    {
        public static System.Int64 __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT")] System.SByte IN)
        {
            return IN;
        }

        public static bool __Process_ENO(out System.Int64 OUT, [System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] System.SByte IN)
        {
            OUT = IN;
            return true;
        }
    }
}
