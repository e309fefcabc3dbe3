/*
 * Converts a REAL to WORD using the same half-away-from-zero rounding as the other REAL
 * conversions, so 7.5 becomes 8.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("WORD", IsInline = true)]
    public static class REAL_TO_WORD
    {
        public static UInt16 __Process([System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisible(false)] float IN)
        {
            return (UInt16)(IN > 0 ? (IN + 0.5f) : (IN - 0.5f));
        }

        public static bool __Process_ENO(out UInt16 OUT, [System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisible(false)] float IN)
        {
            OUT = (UInt16)(IN > 0 ? (IN + 0.5f) : (IN - 0.5f));
            // ENO is true only when IN lies between 0 and 65535 inclusive; for NaN every
            // comparison is false, so it reports false.
            return (IN <= UInt16.MaxValue && IN >= UInt16.MinValue);
        }
    }
}
