/*
 * Converts a REAL to USINT by rounding half away from zero. It adds 0.5 to positive inputs and
 * subtracts 0.5 from all others, then casts, and the cast truncates; for example 2.5 gives 3.0 and
 * then 3, and -0.4 gives -0.9 and then 0.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("USINT", IsInline = true)]
    public static class REAL_TO_USINT
    {
        public static System.Byte __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("REAL")] float IN)
        {
            return (System.Byte)(IN > 0 ? (IN + 0.5f) : (IN - 0.5f));
        }
        public static bool __Process_ENO(out System.Byte OUT, [System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisible(false)] float IN)
        {
            OUT = (System.Byte)(IN > 0 ? (IN + 0.5f) : (IN - 0.5f));
            // ENO is true only for inputs from 0 to 255 inclusive; NaN fails both comparisons, so
            // it gives false.
            return (IN <= byte.MaxValue) && (IN >= byte.MinValue);
        }
    }
}
