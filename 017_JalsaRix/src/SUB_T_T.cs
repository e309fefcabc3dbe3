/*
 * Subtracts one TIME value from another, with both held as unsigned 32-bit integers. The plain
 * overload wraps on underflow. The ENO overload works in long to report whether the result went
 * negative. The class is marked obsolete in favour of SUB_TIME.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("TIME", IsInline = true)]
    [Obsolete("Please use SUB_TIME instead.")]
    public static class SUB_T_T
    {
        public static UInt32 __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("TIME", true)] UInt32 IN1, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("TIME", true)] UInt32 IN2)
        {
            return IN1 - IN2;
        }

        public static bool __Process_ENO(out UInt32 SUB, [System.Iec61131Lib.VAR_INPUT("TIME", true)] [System.Iec61131Lib.NameVisible(false)] UInt32 IN1, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("TIME", true)] UInt32 IN2)
        {
            // Example: 100 - 250 = -150 in long, so SUB becomes 4294967146 and ENO is false.
            long res = (long)IN1 - IN2;
            SUB = (UInt32)res;
            return res >= 0;
        }
    }
}
