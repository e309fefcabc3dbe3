/*
 * Converts a SINT to UINT. The cast sign-extends to 16 bits, so -1 becomes 65535.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("UINT", IsInline = true)]
    public static class SINT_TO_UINT
    {
        public static UInt16 __Process([System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] SByte IN)
        {
            return (UInt16)IN;
        }

        public static bool __Process_ENO(out UInt16 OUT, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT")] SByte IN)
        {
            OUT = (System.UInt16)(IN);
            // The sbyte and the ushort are both promoted to int, so ENO is false for exactly the
            // negative inputs.
            return IN >= UInt16.MinValue;
        }
    }
}
