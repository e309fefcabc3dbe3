/*
 * Reinterprets a SINT's two's-complement bits as an unsigned BYTE. Negative values wrap, so -1
 * becomes 255 and -128 becomes 128.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("BYTE", IsInline = true)]
    public static class SINT_TO_BYTE
    {
        public static System.Byte __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT")] sbyte IN)
        {
            return (System.Byte)IN;
        }

        public static bool __Process_ENO(out System.Byte OUT, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT")] sbyte IN)
        {
            OUT = (System.Byte)IN;
            // The ENO overload reports success for every input, the wrapped negative values
            // included.
            return true;
        }
    }
}
