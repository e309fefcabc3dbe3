/*
 * Computes square roots for REAL and LREAL values through Math.Sqrt. Each width has a plain
 * overload, which hands every input straight to Math.Sqrt, and an ENO overload. The ENO overload
 * handles negative inputs itself: it writes a NaN and returns false. For other inputs it returns
 * false when the input or the root is infinite or carries that width's checked NaN bit pattern. A
 * by-reference Any overload stands for the generic ANY_REAL signature.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("ANY_REAL", IsInline = true)]
    public static class SQRT
    {
        public static void __Process(ref System.Iec61131Lib.Any SQRT, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("ANY_REAL", true)] ref System.Iec61131Lib.Any IN1)
        {
        }

        public static float __Process(
            [System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisible(false)] float IN1)
        {
            // For negative inputs Math.Sqrt yields NaN, which is cast to float and returned
            // without any flag.
            return (float)Math.Sqrt(IN1);
        }

        public static unsafe bool __Process_ENO(
            out float SQRT,
            [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("REAL", true)] float IN1)
        {

            // Negative inputs skip Math.Sqrt. -0.0f is not less than 0, so it takes the else
            // branch, where its root is -0.0f.
            if (IN1 < 0)
            {
                uint val = 0xFFC00000;
                // Reinterprets the bit pattern 0xFFC00000 as a float, so the output is exactly the
                // NaN pattern that the checks below reject.
                SQRT = *(float*)&val;
                return false;
            }
            else
            {
                SQRT = (float)Math.Sqrt(IN1);
                float out_value = SQRT;
                uint in1 = *((uint*)&IN1);
                uint outN = *((uint*)&out_value);

                // The sign-masked comparison rejects both infinities, and the second comparison
                // rejects the NaN pattern 0xffc00000. The test covers both input and output, so
                // for example IN1 = +infinity gives a root of +infinity and ENO false.
                return ((outN & 0x7fffffff) != 0x7f800000   && outN != 0xffc00000 &&
                        (in1  & 0x7fffffff) != 0x7f800000   && in1  != 0xffc00000);
            }

        }

        public static double __Process(
            [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisible(false)] double IN1)
        {
            return (double)Math.Sqrt(IN1);
        }

        public static unsafe bool __Process_ENO(
            out double SQRT,
            [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("LREAL", true)] double IN1)
        {
            // The LREAL path mirrors the REAL one: a negative input gets the NaN pattern
            // 0xFFF8000000000000 and returns false without calling Math.Sqrt.
            if (IN1 < 0)
            {
                ulong val = 0xFFF8000000000000;
                SQRT = *(double*)&val;
                return false;
            }
            else
            {
                SQRT = (double)Math.Sqrt(IN1);
                double out_value = SQRT;
                ulong in1 = *((ulong*)&IN1);
                ulong outN = *((ulong*)&out_value);

                // Checks the root and the input against the exact bit patterns for +infinity, for
                // -infinity and for the NaN 0xFFF8000000000000.
                return (outN != 0x7FF0000000000000 && outN != 0xFFF0000000000000 && outN != 0xFFF8000000000000 &&
                        in1  != 0x7FF0000000000000 && in1  != 0xFFF0000000000000 && in1  != 0xFFF8000000000000);
            }
        }
    }
}
