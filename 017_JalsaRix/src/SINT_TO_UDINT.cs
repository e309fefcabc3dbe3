/*
 * Converts a SINT to UDINT. The cast sign-extends, so negative inputs wrap; for example -1 becomes
 * 4294967295.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("UDINT", IsInline = true)]
    public static class SINT_TO_UDINT
    {
        public static UInt32 __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT")] sbyte IN)
        {
            return (UInt32)IN;
        }

        public static bool __Process_ENO(out UInt32 OUT, [System.Iec61131Lib.VAR_INPUT("SINT")] [System.Iec61131Lib.NameVisible(false)] SByte IN)
        {
            OUT = (UInt32)IN;
            // The sbyte and the uint are both promoted to long, so the test is a real sign check:
            // -1 gives false and 0 gives true.
            return IN >= UInt32.MinValue;
        }
    }
}
