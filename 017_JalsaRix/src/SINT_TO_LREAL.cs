/*
 * Converts a SINT to LREAL through an implicit conversion. Each integer from -128 to 127 is
 * exactly representable as a double, so ENO is always true.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("LREAL", IsInline = true)]
    public static class SINT_TO_LREAL
    {
        public static double __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT")] System.SByte IN)
        {
            return IN;
        }

        public static bool __Process_ENO(out double OUT, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT")] System.SByte IN)
        {
            OUT = IN;
            return true;
        }
    }
}
