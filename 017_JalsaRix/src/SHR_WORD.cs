/*
 * Declares a WORD-typed inline function over a WORD input and an INT count N, marked obsolete so
 * that callers are pointed to SHR.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("WORD",IsInline=true)]
    [Obsolete("Please use SHR instead.")]
    public static class SHR_WORD
    {
        public static UInt16 __Process([System.Iec61131Lib.VAR_INPUT("WORD")] UInt16 IN, [System.Iec61131Lib.VAR_INPUT("INT")] short N)
        {
            return 0;
        }
    }
}
