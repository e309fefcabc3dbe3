/*
 * Computes the tangent of an angle in radians through Math.Tan for REAL and LREAL, with float
 * results narrowed from double. Each ENO overload writes the tangent to TAN. It reports false when
 * the input or the result is infinite or carries that width's checked NaN bit pattern. A
 * by-reference Any overload stands for the generic ANY_REAL signature.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("ANY_REAL", IsInline = true)]
    public static class TAN
    {
        public static void __Process(ref System.Iec61131Lib.Any TAN, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("ANY_REAL", true)] ref System.Iec61131Lib.Any IN1)
        {
        }

        public static float __Process([System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisible(false)] float IN1)
        {
            return (float)Math.Tan(IN1);
        }

        public static unsafe bool __Process_ENO(
            out float TAN,
            [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("REAL", true)] float IN1)
        {
            TAN = (float)Math.Tan(IN1);
            float out_value = TAN;
            // The bits of both the input and the narrowed output are read, so that a result which
            // becomes infinite only after the cast to float is still caught.
            uint in1 = *((uint*)&IN1);
            uint outN = *((uint*)&out_value);

            // The sign mask rejects both infinities with one comparison each, and 0xffc00000 is
            // the NaN pattern that is checked. Example: IN1 = +infinity makes Math.Tan return NaN,
            // and the input check alone already gives false.
            return ((outN & 0x7fffffff) != 0x7f800000 && outN != 0xffc00000 &&
                    (in1 & 0x7fffffff) != 0x7f800000 && in1 != 0xffc00000);
        }

        public static double __Process([System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisible(false)] double IN1)
        {
            return Math.Tan(IN1);
        }

        public static unsafe bool __Process_ENO(out double TAN,
                                                [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("LREAL", true)] double IN1)
        {
            TAN = Math.Tan(IN1);
            double out_value = TAN;
            ulong in1 = *((ulong*)&IN1);
            ulong outN = *((ulong*)&out_value);

            // Checks the input and the result against the exact bit patterns for +infinity, for
            // -infinity and for the NaN 0xFFF8000000000000.
            return (outN != 0x7FF0000000000000 && outN != 0xFFF0000000000000 && outN != 0xFFF8000000000000 &&
                    in1 != 0x7FF0000000000000 && in1 != 0xFFF0000000000000 && in1 != 0xFFF8000000000000);
        }
    }
}
