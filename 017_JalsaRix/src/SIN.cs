/*
 * Computes the sine of an angle in radians through Math.Sin, for both REAL and LREAL values. The
 * float overloads work in double and then narrow the result to single precision. Each width has a
 * plain overload and an ENO overload; the ENO overload writes the same sine to SIN and also
 * reports whether the input was usable. A by-reference Any overload stands for the generic
 * ANY_REAL signature.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("ANY_REAL", IsInline = true)]
    public static class SIN
    {
        public static void __Process(ref System.Iec61131Lib.Any SIN,
                                     [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("ANY_REAL", true)] ref System.Iec61131Lib.Any IN1)
        {
        }

        public static float __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("REAL", true)] float IN1)
        {
            return (float)Math.Sin(IN1);
        }

        public static unsafe bool __Process_ENO(out float SIN, [System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisible(false)] float IN1)
        {
            SIN = (float)Math.Sin(IN1);
            // Reads the float's raw IEEE 754 bits. Masking off the sign bit lets one comparison
            // reject both +infinity and -infinity, and the second comparison rejects the NaN bit
            // pattern 0xffc00000.
            uint in1 = *((uint*)&IN1);
            return ((in1 & 0x7fffffff) != 0x7f800000 && in1 != 0xffc00000);
        }

        public static double __Process([System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisible(false)] double IN1)
        {
            return Math.Sin(IN1);
        }

        public static unsafe bool __Process_ENO(out double SIN, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisible(false)] double IN1)
        {
            SIN = Math.Sin(IN1);
            // Compares the input's raw bits with +infinity, with -infinity and with the NaN
            // pattern 0xFFF8000000000000. Only the input is checked, not the computed SIN.
            ulong in1 = *((ulong*)&IN1);
            return (in1 != 0x7FF0000000000000 && in1 != 0xFFF0000000000000 && in1 != 0xFFF8000000000000);
        }
    }
}
