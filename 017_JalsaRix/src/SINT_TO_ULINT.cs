/*
 * Converts a SINT to ULINT. The cast sign-extends, so -1 becomes 18446744073709551615.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("ULINT", IsInline = true)]
    public static class SINT_TO_ULINT
    {
        public static UInt64 __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT")] sbyte IN)
        {
            return (UInt64)IN;
        }

        public static bool __Process_ENO(out UInt64 OUT, [System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] SByte IN)
        {
            OUT = (UInt64)IN;
            // ENO flags the wrapped results: it is true only for inputs from 0 to 127.
            return IN >= 0;
        }
    }
}
