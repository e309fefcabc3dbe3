/*
 * Multiplies two numbers of the same IEC numeric type, for integer widths from SINT to LINT and
 * for REAL and LREAL, plus an ANY_NUM signature with an empty body. Plain overloads return the
 * product truncated to the input width, so integer overflow wraps silently. Each _ENO overload
 * computes the same truncated product and also returns whether it is valid. Integer forms redo the
 * multiplication in a wider type, or in double for LINT, and range-check it. Floating forms
 * inspect the raw IEEE 754 bit patterns of the result and both inputs.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    [ExtensibleAttribute(true)]
    [FUNCTION("ANY_NUM", IsInline=true)]
    public static class MUL
    {
        /// <summary>
        /// ANY_NUM signature only; the body is empty and leaves MUL untouched.
        /// </summary>
        public static void __Process(
            ref Any MUL,
            [NameVisible(false)] 
            [VAR_INPUT("ANY_NUM", true)] 
            ref Any IN1,
            [VAR_INPUT("ANY_NUM", true)] 
            [NameVisible(false)]
            ref Any IN2
            )
        {
        }

        //----USINT
        public static byte __Process(
                [VAR_INPUT("USINT", true)] 
                [NameVisible(false)]
                byte IN1,
                [VAR_INPUT("USINT", true)] 
                [NameVisible(false)]
                byte IN2
                )
        {
            // Operands are promoted to int, so the cast keeps the low 8 bits: 20 * 20 = 400
            // returns 144.
            return (byte)((IN1 * IN2));
        }
        public static bool __Process_ENO(
            out byte MUL,
            [NameVisible(false)] 
            [VAR_INPUT("USINT", true)]
            byte IN1,
            [NameVisible(false)] 
            [VAR_INPUT("USINT", true)] 
            byte IN2
            )
        {
            // The int product cannot overflow, so comparing it to 0xFF detects truncation: 20 * 20
            // reports false with MUL = 144.
            int val = IN1 * IN2;
            MUL = (byte)val;
            return val <= 0xFF;
        }
        //----SINT
        public static sbyte __Process(
                [VAR_INPUT("SINT", true)]
                [NameVisible(false)] 
                sbyte IN1,
                [NameVisible(false)] 
                [VAR_INPUT("SINT", true)]
                sbyte IN2
                )
        {
            return (sbyte)((IN1 * IN2));
        }
        public static bool __Process_ENO(
            out sbyte MUL,
            [NameVisible(false)] 
            [VAR_INPUT("SINT", true)]
            sbyte IN1,
            [NameVisible(false)] 
            [VAR_INPUT("SINT", true)]
            sbyte IN2
            )
        {
            int val = IN1 * IN2;
            MUL = (sbyte)val;
            // Both bounds are needed because either sign can overflow, e.g. -128 * -1 = 128
            // reports false and MUL becomes -128.
            return val <= SByte.MaxValue && val >= SByte.MinValue;
        }
        // UINT
        public static ushort __Process(
            [NameVisible(false)]
            [VAR_INPUT("UINT", true)] 
            ushort IN1,
            [VAR_INPUT("UINT", true)] 
            [NameVisible(false)]
            ushort IN2
            )
        {
            return (ushort)((IN1 * IN2));
        }
        public static bool __Process_ENO(
           out ushort MUL,
           [NameVisible(false)] 
           [VAR_INPUT("UINT", true)]
           ushort IN1,
           [NameVisible(false)] 
           [VAR_INPUT("UINT", true)] 
           ushort IN2
           )
        {
            // The product is formed in long before truncating: 300 * 300 = 90000 exceeds 65535, so
            // MUL = 24464 and the result is false.
            long val = IN1 * (long)IN2;
            MUL = (ushort)val;
            return val <= UInt16.MaxValue;
        }
        // INT
        public static short __Process(
            [VAR_INPUT("INT", true)]
            [NameVisible(false)] 
            short IN1,
            [NameVisible(false)] 
            [VAR_INPUT("INT", true)]
            short IN2
            )
        {
            return (short)((IN1 * IN2));
        }
        public static bool __Process_ENO(
            out short MUL,
            [NameVisible(false)] 
            [VAR_INPUT("INT", true)]
            short IN1,
            [NameVisible(false)] 
            [VAR_INPUT("INT", true)]
            short IN2
            )
        {
            long val = IN1 * (long)IN2;
            MUL = (short)val;
            // For example, 200 * 200 = 40000 exceeds 32767, so the result is false with MUL =
            // -25536.
            return val <= Int16.MaxValue && val >= Int16.MinValue;
        }
        // UDINT
        public static uint __Process(
            [NameVisible(false)] 
            [VAR_INPUT("UDINT", true)] 
            uint IN1,
            [NameVisible(false)] 
            [VAR_INPUT("UDINT", true)] 
            uint IN2
            )
        {
            // uint * uint stays in uint, so overflow wraps modulo 2^32 in the default unchecked
            // context.
            return IN1 * IN2;
        }
        public static bool __Process_ENO(
           out uint MUL,
           [NameVisible(false)] 
           [VAR_INPUT("UDINT", true)] 
           uint IN1,
           [NameVisible(false)] 
           [VAR_INPUT("UDINT", true)] 
           uint IN2
           )
        {
            ulong val = IN1 * (ulong)IN2;
            MUL = (uint)val;
            // These two constants sum to 0xFFFFFFFF, so the check is val <= UInt32.MaxValue: 65536
            // * 65536 = 4294967296 reports false with MUL = 0.
            ulong max2ndLastUInt32 = 0x7fffffff;
            uint maxLastUInt32 = 0x80000000;
            ulong max2ndLast = max2ndLastUInt32 + maxLastUInt32;
            return val <= max2ndLast;
        }
        // DINT
        public static int __Process(
            [NameVisible(false)] 
            [VAR_INPUT("DINT", true)] 
            int IN1,
            [NameVisible(false)] 
            [VAR_INPUT("DINT", true)]
            int IN2
            )
        {
            return IN1 * IN2;
        }
        public static bool __Process_ENO(
            out int MUL,
            [NameVisible(false)] 
            [VAR_INPUT("DINT", true)] 
            int IN1,
            [NameVisible(false)] 
            [VAR_INPUT("DINT", true)]
            int IN2
            )
        {
            // The long product of two ints always fits, so the Int32 range test is exact: 65536 *
            // 32768 = 2147483648 reports false with MUL = -2147483648.
            long val = IN1 * (long)IN2;
            MUL = (int)val;
            return val >= Int32.MinValue && val <= Int32.MaxValue;
        }
        // LINT
        public static long __Process(
            [NameVisible(false)] 
            [VAR_INPUT("LINT", true)] 
            long IN1,
            [NameVisible(false)] 
            [VAR_INPUT("LINT", true)] 
            long IN2
            )
        {
            return IN1 * IN2;
        }
        public static bool __Process_ENO(
             out long MUL,
            [NameVisible(false)] 
            [VAR_INPUT("LINT", true)] 
            long IN1,
            [NameVisible(false)] 
            [VAR_INPUT("LINT", true)]
            long IN2
            )
        {
            // No wider integer type exists, so MUL keeps the wrapped long product and overflow is
            // judged from a double product compared against the Int64 limits.
            MUL = IN1 * IN2;
            double val = IN1 * (double)IN2;
            return val <= Int64.MaxValue && val >= Int64.MinValue;
        }
        // REAL
        public static float __Process(
            [VAR_INPUT("REAL", true)] 
            [NameVisible(false)]
            float IN1,
            [VAR_INPUT("REAL", true)] 
            [NameVisible(false)]
            float IN2
            )
        {
            return (float)(IN1 * IN2);
        }
        public unsafe static bool __Process_ENO(
                out float MUL,
                [NameVisible(false)]
                [VAR_INPUT("REAL", true)] 
                float IN1,
                [NameVisible(false)]
                [VAR_INPUT("REAL", true)] 
                float IN2
                )
        {
            // The result and both inputs are reinterpreted as raw 32-bit patterns, so the checks
            // below can compare exact encodings.
            MUL = (float)(IN1 * IN2);
            float result = MUL;
            uint rawValue = *(uint*)&result;
            uint t1 = *(uint*)&IN1;
            uint t2 = *(uint*)&IN2;
            // Masking off the sign bit matches both infinities (0x7F800000), and 0xFFC00000 is the
            // quiet NaN with the sign bit set. Any of these in the result or in an input gives
            // false, e.g. 3e38f * 10f overflows to +infinity.
            return (rawValue & 0x7FFFFFFF) != 0x7F800000 && rawValue != 0xFFC00000
                && (t1 & 0x7FFFFFFF) != 0x7F800000 && t1 != 0xFFC00000
                && (t2 & 0x7FFFFFFF) != 0x7F800000 && t2 != 0xFFC00000;
        }
        // LREAL
        public static double __Process(
            [NameVisible(false)]
            [VAR_INPUT("LREAL", true)] 
            double IN1, 
            [VAR_INPUT("LREAL", true)] 
            [NameVisible(false)]
            double IN2
            )
        {
            return (double)(IN1 * IN2);
        }
        public unsafe static bool __Process_ENO(
                out double MUL,
                [NameVisible(false)]
                [VAR_INPUT("LREAL", true)]
                double IN1,
                [VAR_INPUT("LREAL", true)]
                [NameVisible(false)]
                double IN2
                )
        {
            MUL = (double)(IN1 * IN2);
            double result = MUL;
            ulong rawValue = *(ulong*)&result;
            ulong t1 = *(ulong*)&IN1;
            ulong t2 = *(ulong*)&IN2;
            // The raw 64-bit patterns of the result and both inputs are compared against
            // +infinity, -infinity and the sign-set quiet NaN 0xFFF8000000000000, e.g. 1e308 * 10
            // becomes +infinity and reports false.
            return rawValue != 0x7FF0000000000000 && rawValue != 0xFFF0000000000000 && rawValue != 0xFFF8000000000000
                && t1 != 0x7FF0000000000000 && t1 != 0xFFF0000000000000 && t1 != 0xFFF8000000000000
                && t2 != 0x7FF0000000000000 && t2 != 0xFFF0000000000000 && t2 != 0xFFF8000000000000;
        }
    }
}
