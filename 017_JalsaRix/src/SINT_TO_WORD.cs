/*
 * Converts a SINT to WORD. The cast sign-extends to 16 bits, so -1 becomes 65535 and -128 becomes
 * 65408.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("WORD", IsInline = true)]
    public static class SINT_TO_WORD
    {
        public static UInt16 __Process([System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] System.SByte IN)
        {
            return (UInt16)IN;
        }

        public static bool __Process_ENO(out System.UInt16 OUT, [System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] System.SByte IN)
        {
            OUT = (System.UInt16)IN;
            // Unlike the UINT conversion, this ENO overload reports success even for negative
            // inputs.
            return true;
        }
    }
}
