/*
 * Reinterprets a SINT as a USINT byte, so -1 becomes 255 and 127 stays 127.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("USINT", IsInline = true)]
    public static class SINT_TO_USINT
    {
        public static Byte __Process([System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] SByte IN)
        {
            return (Byte)IN;
        }

        public static bool __Process_ENO(out Byte OUT, [System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] SByte IN)
        {
            OUT = (System.Byte)IN;
            // Both operands are promoted to int, so the check is true for non-negative inputs and
            // false for -128 to -1.
            return IN >= Byte.MinValue;
        }
    }
}
