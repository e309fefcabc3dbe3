using System;

namespace JalsaRix
{
    /// <summary>
    /// Converts REAL to ULINT by rounding half away from zero before the cast. For example, 2.5
    /// becomes 3.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("ULINT", IsInline = true)]
    public static class REAL_TO_ULINT
    {
        public static UInt64 __Process([System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisible(false)] float IN)
        {
            // Adding or subtracting 0.5 before the truncating cast gives rounding half away from
            // zero, so 2.5 gives 3.
            return (UInt64)(IN > 0 ? (IN + 0.5f) : (IN - 0.5f));
        }

        /// <summary>
        /// Returns the converted value in OUT and reports through the return value whether the
        /// input was within the checked range.
        /// </summary>
        public static bool __Process_ENO(out UInt64 OUT, [System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisible(false)] float IN)
        {
            OUT = (UInt64)(IN > 0 ? (IN + 0.5f) : (IN - 0.5f));
            // The returned flag is true only for inputs from 0 up to, but not including, 2097152.
            return IN >= 0f && IN < 2097152; 
        }
    }
}
