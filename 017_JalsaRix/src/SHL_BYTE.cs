/*
 * Declares a BYTE-typed inline function over a BYTE input and an INT count N, marked obsolete so
 * that callers are pointed to SHL.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("BYTE", IsInline = true)]
    [Obsolete("Please use SHL instead.")]
    public static class SHL_BYTE
    {
        public static byte __Process([System.Iec61131Lib.VAR_INPUT("BYTE")] byte IN, [System.Iec61131Lib.VAR_INPUT("INT")] short N)
        {
            return 0;
        }
    }
}
