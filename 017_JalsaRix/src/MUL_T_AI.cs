/*
 * Multiplies a TIME value, held as a uint, by an integer from SINT through LINT width; the class
 * is marked obsolete, so code compiled against it gets a warning pointing to MUL_TIME. Plain
 * overloads return the product cast to uint, or to long for LINT, letting overflow and negative
 * products wrap. Each _ENO overload forms the product in a wider type, writes the truncated value
 * to MUL and returns true only when the product lies in 0..4294967295, or in the Int64 range for
 * LINT. The ANY_INT overload ignores IN2 and returns 0.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    [Obsolete("Please use MUL_TIME instead.")]
    [FUNCTION("TIME", IsInline = true)]
    public static class MUL_T_AI
    {
        public static uint __Process(
            [VAR_INPUT("TIME")]
            [NameVisible(false)] 
            uint IN1,
            [VAR_INPUT("ANY_INT", true)]
            [NameVisible(false)] 
            ref Any IN2
            )
        {
            return 0;
        }

        //SINT
        public static uint __Process(
            [NameVisible(false)] 
            [VAR_INPUT("TIME")] 
            uint IN1,
            [VAR_INPUT("SINT", true)] 
            [NameVisible(false)]
            sbyte IN2
            )
        {
            // uint times sbyte promotes both operands to long, so a negative factor yields a
            // negative product that the cast wraps: 10 * -1 returns 4294967286.
            return (uint)((IN1 * IN2));
        }
        public static bool __Process_ENO(
            out uint MUL,
              [NameVisible(false)] 
              [VAR_INPUT("TIME")]
              uint IN1,
              [VAR_INPUT("SINT", true)]
              [NameVisible(false)] 
              sbyte IN2
            )
        {
            // The long product is exact, since 4294967295 times any sbyte fits; the lower bound
            // rejects negative durations.
            long val = IN1 * IN2;
            MUL = (uint)val;
            ulong max2ndLastUInt32 = 0x7fffffff;
            uint maxLastUInt32 = 0x80000000;
            // 0x7fffffff plus 0x80000000 is 0xFFFFFFFF, the largest uint, so the test accepts
            // exactly the products that fit a TIME.
            ulong max2ndLast = max2ndLastUInt32 + maxLastUInt32;
            return val >= 0 && val <= (long)max2ndLast;
        }
        // USINT
        public static uint __Process(
            [VAR_INPUT("TIME")] 
            [NameVisible(false)]
            uint IN1,
            [NameVisible(false)] 
            [VAR_INPUT("USINT", true)] 
            byte IN2
            )
        {
            // uint * byte stays in uint, so an overflowing product wraps modulo 2^32 in the
            // default unchecked context.
            return IN1 * IN2;
        }
        public static bool __Process_ENO(
            out uint MUL,
            [VAR_INPUT("TIME")]
            [NameVisible(false)] 
            uint IN1,
            [NameVisible(false)] 
            [VAR_INPUT("USINT", true)]
            byte IN2
            )
        {
            // Widening one operand to ulong keeps the product exact, e.g. 4294967295 * 2 =
            // 8589934590 exceeds the limit, so the result is false with MUL = 4294967294.
            ulong val = IN1 * (ulong)IN2;
            MUL = (uint)val;
            ulong max2ndLastUInt32 = 0x7fffffff;
            uint maxLastUInt32 = 0x80000000;
            ulong max2ndLast = max2ndLastUInt32 + maxLastUInt32;
            return val >= 0 && val <= max2ndLast;
        }
        // INT
        public static uint __Process(
            [NameVisible(false)] 
            [VAR_INPUT("TIME")]
            uint IN1,
            [VAR_INPUT("INT", true)]
            [NameVisible(false)]
            short IN2
            )
        {
            // As in the SINT form, the short and IN1 are promoted to long, so 1000 * -5 wraps to
            // 4294962296.
            return (uint)((IN1 * IN2));
        }
        public static bool __Process_ENO(
            out uint MUL,
                [VAR_INPUT("TIME")]
                [NameVisible(false)]
                uint IN1,
                [NameVisible(false)]
                [VAR_INPUT("INT", true)] short IN2
            )
        {
            long val = IN1 * IN2;
            MUL = (uint)val;
            ulong max2ndLastUInt32 = 0x7fffffff;
            uint maxLastUInt32 = 0x80000000;
            ulong max2ndLast = max2ndLastUInt32 + maxLastUInt32;
            return val >= 0 && val <= (long)max2ndLast;
        }
        // UINT
        public static uint __Process(
            [VAR_INPUT("TIME")]
            [NameVisible(false)] 
            uint IN1,
            [NameVisible(false)] 
            [VAR_INPUT("UINT", true)] 
            ushort IN2
            )
        {
            return IN1 * IN2;
        }
        public static bool __Process_ENO(
            out uint MUL,
            [VAR_INPUT("TIME")]
            [NameVisible(false)]
            uint IN1,
            [NameVisible(false)] 
            [VAR_INPUT("UINT", true)]
            ushort IN2
            )
        {
            ulong val = IN1 * (ulong)IN2;
            MUL = (uint)val;
            ulong max2ndLastUInt32 = 0x7fffffff;
            uint maxLastUInt32 = 0x80000000;
            ulong max2ndLast = max2ndLastUInt32 + maxLastUInt32;
            return val >= 0 && val <= max2ndLast;
        }
        // DINT
        public static uint __Process(
            [VAR_INPUT("TIME")]
            [NameVisible(false)] 
            uint IN1,
            [VAR_INPUT("DINT", true)] 
            [NameVisible(false)]
            int IN2
            )
        {
            // uint times int is computed in long, and the product's magnitude stays below 2^63, so
            // only the cast to uint truncates.
            return (uint)((IN1 * IN2));
        }
        public static bool __Process_ENO(
            out uint MUL,
            [NameVisible(false)] 
            [VAR_INPUT("TIME")]
            uint IN1,
            [NameVisible(false)] 
            [VAR_INPUT("DINT", true)] 
            int IN2
            )
        {
            long val = IN1 * IN2;
            MUL = (uint)val;
            ulong max2ndLastUInt32 = 0x7fffffff;
            uint maxLastUInt32 = 0x80000000;
            ulong max2ndLast = max2ndLastUInt32 + maxLastUInt32;
            return val >= 0 && val <= (long)max2ndLast;
        }
        // UDINT
        public static uint __Process(
            [VAR_INPUT("TIME")]
            [NameVisible(false)]
            uint IN1,
            [VAR_INPUT("UDINT", true)]
            [NameVisible(false)]
            uint IN2
            )
        {
            return IN1 * IN2;
        }
        public static bool __Process_ENO(
            out uint MUL,
            [VAR_INPUT("TIME")]
            [NameVisible(false)]
            uint IN1,
            [NameVisible(false)]
            [VAR_INPUT("UDINT", true)]
            uint IN2
            )
        {
            // The ulong product of two uints cannot exceed (2^32 - 1)^2, so it never wraps and the
            // limit test is exact.
            ulong val = IN1 * (ulong)IN2;
            MUL = (uint)val;
            ulong max2ndLastUInt32 = 0x7fffffff;
            uint maxLastUInt32 = 0x80000000;
            ulong max2ndLast = max2ndLastUInt32 + maxLastUInt32;
            return val >= 0 && val <= max2ndLast;
        }
        //LINT
        public static long __Process(
            [NameVisible(false)] 
            [VAR_INPUT("TIME")] 
            uint IN1,
            [VAR_INPUT("LINT", true)] 
            [NameVisible(false)]
            long IN2
            )
        {
            // The product of uint and long is computed and returned as long, not TIME, and wraps
            // modulo 2^64 on overflow in an unchecked context.
            return IN1 * IN2;
        }
        public static bool __Process_ENO(
            out long MUL,
             [NameVisible(false)] 
             [VAR_INPUT("TIME")]
             uint IN1,
             [NameVisible(false)] 
             [VAR_INPUT("LINT", true)]
             long IN2
            )
        {
            MUL = IN1 * IN2;
            // Overflow is judged from a double product compared to the Int64 limits, while MUL
            // keeps the wrapped long product.
            double val = IN1 * (double)IN2;
            return val <= Int64.MaxValue && val >= Int64.MinValue;
        }
    }
}
