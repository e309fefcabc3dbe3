/*
 * Multiplies a TIME value, held as an unsigned 32-bit count, by a number of any IEC 61131-3
 * numeric type. There is one overload per operand type. Each type has two entry points: __Process
 * returns the product directly, and __Process_ENO returns the enable-output flag and passes the
 * product through an out parameter. Every ENO variant assigns the product before it checks the
 * range. MUL therefore always carries the cast result, even when ENO reports false. Integer
 * variants detect overflow in a wider type, and the REAL and LREAL variants use floating-point
 * range and bit-pattern tests.
 */
using System;

namespace JalsaRix {

    /// <summary>
    /// The obsolete marker points callers to MUL_TIME, and the class itself still works.
    /// </summary>
    [System.Obsolete("Please use MUL_TIME instead.")]
    [System.Iec61131Lib.FUNCTION("TIME", IsInline=true)]
    public static class MUL_T_AN
    {
        /// <summary>
        /// The generic Any overload never reads IN1 or IN2 and always returns 0.
        /// </summary>
        public static UInt32 __Process([System.Iec61131Lib.VAR_INPUT("TIME")] [System.Iec61131Lib.NameVisibleAttribute(false)]UInt32 IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("ANY_NUM", true)] ref System.Iec61131Lib.Any IN2) {
            UInt32 OUT = 0;

            bool ENO = true;
            {
            }
            return OUT;
        }

        public static uint __Process([System.Iec61131Lib.VAR_INPUT("TIME")] [System.Iec61131Lib.NameVisibleAttribute(false)]uint IN1, [System.Iec61131Lib.VAR_INPUT("SINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]sbyte IN2)
        {
            uint MUL = 0;

            bool ENO = true;
            {
                // A uint times an sbyte is promoted to long in C#, so the product is exact before
                // the cast keeps its low 32 bits. For example, IN1=1000 and IN2=-2 give -2000,
                // which becomes 4294965296.
                MUL = (uint)(IN1 * IN2);
            }
            return MUL;
        }

        public static bool __Process_ENO(out uint MUL, [System.Iec61131Lib.VAR_INPUT("TIME")] [System.Iec61131Lib.NameVisibleAttribute(false)]uint IN1, [System.Iec61131Lib.VAR_INPUT("SINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]sbyte IN2)
        {
            MUL = 0;

            bool ENO = true;
            {
                // The product is already a long here, so tmp holds the exact signed result with no
                // wrap.
                Int64 tmp = IN1 * IN2;
                MUL = (uint)tmp;
                // ENO is true only when the exact product fits 0..UInt32.MaxValue. Any negative
                // IN2 with a nonzero IN1 clears it.
                ENO = !(tmp < 0 || tmp > UInt32.MaxValue);
            }
            return ENO;
        }

        public static uint __Process([System.Iec61131Lib.VAR_INPUT("TIME")] [System.Iec61131Lib.NameVisibleAttribute(false)]uint IN1, [System.Iec61131Lib.VAR_INPUT("USINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]byte IN2)
        {
            uint MUL = 0;

            bool ENO = true;
            {
                // A uint times a byte stays uint, so a product above UInt32.MaxValue wraps modulo
                // 2^32 with no signal.
                MUL = IN1 * IN2;
            }
            return MUL;
        }

        public static bool __Process_ENO(out uint MUL, [System.Iec61131Lib.VAR_INPUT("TIME")] [System.Iec61131Lib.NameVisibleAttribute(false)]uint IN1, [System.Iec61131Lib.VAR_INPUT("USINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]byte IN2)
        {
            MUL = 0;

            bool ENO = true;
            {
                // Widening IN1 to 64 bits first keeps the product exact, since (2^32-1)*255 fits
                // easily in a UInt64.
                UInt64 tmp = (UInt64)IN1 * IN2;
                MUL = (uint)tmp;
                // Both operands are unsigned, so only the upper bound needs testing.
                ENO = !(tmp > UInt32.MaxValue);
            }
            return ENO;
        }

        public static uint __Process([System.Iec61131Lib.VAR_INPUT("TIME")] [System.Iec61131Lib.NameVisibleAttribute(false)]uint IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("INT", true)] Int16 IN2)
        {
            uint MUL = 0;

            bool ENO = true;
            {
                // As with SINT, uint times Int16 is computed in long, and the cast keeps the low
                // 32 bits of a negative product.
                MUL = (uint)(IN1 * IN2);
            }
            return MUL;
        }

        public static bool __Process_ENO(out uint MUL, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("TIME")]uint IN1, [System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] Int16 IN2)
        {
            MUL = 0;

            bool ENO = true;
            {
                Int64 tmp = IN1 * IN2;
                MUL = (uint)tmp;
                // For example, IN1=70000 and IN2=-1 give tmp=-70000, so ENO is false while MUL
                // holds the wrapped value.
                ENO = !(tmp < 0 || tmp > UInt32.MaxValue);
            }
            return ENO;
        }

        public static uint __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("TIME")]uint IN1, [System.Iec61131Lib.VAR_INPUT("UINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]UInt16 IN2)
        {
            uint MUL = 0;

            bool ENO = true;
            {
                // A uint times a UInt16 is a uint product, which wraps silently when it exceeds 32
                // bits.
                MUL = IN1 * IN2;
            }
            return MUL;
        }

        public static bool __Process_ENO(out uint MUL, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("TIME")]uint IN1, [System.Iec61131Lib.VAR_INPUT("UINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]UInt16 IN2)
        {
            MUL = 0;

            bool ENO = true;
            {
                UInt64 tmp = (UInt64)IN1 * IN2;
                MUL = (uint)tmp;
                // The largest possible tmp, (2^32-1)*65535, fits in 64 bits, so this single
                // comparison is exact.
                ENO = !(tmp > UInt32.MaxValue);
            }
            return ENO;
        }

        public static uint __Process([System.Iec61131Lib.VAR_INPUT("TIME")] [System.Iec61131Lib.NameVisibleAttribute(false)]uint IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("DINT", true)] Int32 IN2)
        {
            uint MUL = 0;

            bool ENO = true;
            {
                // A uint times an Int32 is promoted to long, so the product cannot overflow before
                // the cast.
                MUL = (uint)(IN1 * IN2);
            }
            return MUL;
        }

        public static bool __Process_ENO(out uint MUL, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("TIME")]uint IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("DINT", true)] Int32 IN2)
        {
            MUL = 0;

            bool ENO = true;
            {
                Int64 tmp = IN1 * IN2;
                MUL = (uint)tmp;
                // Negative and above-32-bit results both clear ENO. For example, IN1=3 and
                // IN2=2000000000 give 6000000000, which is out of range.
                ENO = !(tmp < 0 || tmp > UInt32.MaxValue);
            }
            return ENO;
        }

        public static uint __Process([System.Iec61131Lib.VAR_INPUT("TIME")] [System.Iec61131Lib.NameVisibleAttribute(false)]uint IN1, [System.Iec61131Lib.VAR_INPUT("UDINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]UInt32 IN2)
        {
            uint MUL = 0;

            bool ENO = true;
            {
                // Both operands are uint, so this product wraps modulo 2^32.
                MUL = IN1 * IN2;
            }
            return MUL;
        }

        public static bool __Process_ENO(out uint MUL, [System.Iec61131Lib.VAR_INPUT("TIME")] [System.Iec61131Lib.NameVisibleAttribute(false)]uint IN1, [System.Iec61131Lib.VAR_INPUT("UDINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]UInt32 IN2)
        {
            MUL = 0;

            bool ENO = true;
            {
                // The 64-bit widening makes tmp exact even for UInt32.MaxValue squared.
                UInt64 tmp = (UInt64)IN1 * IN2;
                MUL = (uint)tmp;
                ENO = !(tmp > UInt32.MaxValue);
            }
            return ENO;
        }

        public static Int64 __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("TIME")]UInt32 IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("LINT", true)] Int64 IN2)
        {
            Int64 MUL = 0;

            bool ENO = true;
            {
                // IN1 is promoted to long, and the 64-bit product can wrap in the default
                // unchecked context. This overload returns Int64, not TIME width.
                MUL = IN1 * IN2;
            }
            return MUL;
        }

        public static bool __Process_ENO(out Int64 MUL, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("TIME")]UInt32 IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("LINT", true)] Int64 IN2)
        {
            MUL = 0;

            bool ENO = true;
            {
                // tmp may have wrapped, which is why the check below recomputes the product in
                // double rather than testing tmp.
                Int64 tmp = IN1 * IN2;
                MUL = tmp;
                double dtmp = (double)IN1 * IN2;
                // The double product has enough range to see overflow the long product hides. For
                // example, IN1=4294967295 and IN2=3000000000 give about 1.29e19, above
                // Int64.MaxValue, so ENO is false.
                ENO = !(dtmp > Int64.MaxValue || dtmp < Int64.MinValue);
            }
            return ENO;
        }

        public static uint __Process([System.Iec61131Lib.VAR_INPUT("TIME")] [System.Iec61131Lib.NameVisibleAttribute(false)]uint IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("REAL", true)] float IN2)
        {
            uint MUL = 0;

            bool ENO = true;
            {
                // The product is computed in float, so IN1 loses precision above 2^24. For
                // example, 16777217 is treated as 16777216.
                MUL = (uint)(IN1 * IN2);
            }
            return MUL;
        }

        public unsafe static bool __Process_ENO(out uint MUL, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("TIME")]uint IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("REAL", true)] float IN2)
        {
            MUL = 0;

            bool ENO = true;
            {
                // Using double gives a wider mantissa than the float path in __Process, so this
                // variant can produce a different MUL.
                Double dtmp = (double)IN1 * IN2;
                MUL = (uint)dtmp;
                // The double's raw IEEE 754 bits are read so that infinities can be matched
                // exactly.
                UInt64 tmp = *((UInt64*)&dtmp);
                // ENO is false if the product is ±infinity or has bits 0xFFF8000000000000, or if
                // IN2 is ±infinity or has bits 0xFFC00000. It is also false when the product is
                // outside 0..UInt32.MaxValue. That last test also fails for any NaN, since NaN
                // comparisons are false. For example, IN1=1000 and IN2=-0.5f give -500, so ENO is
                // false.
                ENO = !(tmp == 0x7FF0000000000000L || tmp == 0xFFF0000000000000L || tmp == 0xFFF8000000000000L || ((*((uint*)&IN2)) & 0x7FFFFFFF) == 0x7F800000 || (*((uint*)&IN2)) == 0xFFC00000 || !(dtmp >= 0 && dtmp <= UInt32.MaxValue));
            }
            return ENO;
        }

        public static uint __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("TIME")]uint IN1, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]double IN2)
        {
            uint MUL = 0;

            bool ENO = true;
            {
                // The uint operand is converted to double, and the fractional part of the product
                // is truncated by the cast.
                MUL = (uint)(IN1 * IN2);
            }
            return MUL;
        }

        public unsafe static bool __Process_ENO(out uint MUL, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("TIME")]uint IN1, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]double IN2)
        {
            MUL = 0;

            bool ENO = true;
            {
                double tmp = IN1 * IN2;
                MUL = (uint)tmp;
                // inBits and outBits are the raw IEEE 754 images of the input and the product,
                // used for exact infinity and NaN pattern checks.
                UInt64 inBits = *((UInt64*)&IN2);
                UInt64 outBits = *((UInt64*)&tmp);
                // The same rule applies as for REAL, with the input now also tested as a double.
                // For example, IN1=4000000000 and IN2=1.5 give 6e9, which exceeds UInt32.MaxValue,
                // so ENO is false.
                ENO = !(outBits == 0x7FF0000000000000L || outBits == 0xFFF0000000000000L || outBits == 0xFFF8000000000000L || inBits == 0x7FF0000000000000L || inBits == 0xFFF0000000000000L || inBits == 0xFFF8000000000000L || !(tmp >= 0 && tmp <= UInt32.MaxValue));
            }
            return ENO;
        }

    }
}
