/*
 * Static helpers that each perform one primitive operation in plain C#. They cover integer
 * arithmetic, shifts and comparisons, Single and Double arithmetic and comparisons, conversions
 * between integer and floating types, and Single math functions computed through System.Math. The
 * suffix picks the operand type: l for Int64, u for unsigned 32-bit, ul for UInt64, f for Single
 * and d for Double. The methods hold no state and do not depend on each other.
 */
namespace Eclr
{
    using System;

    public static class Emu
    {
        /// <summary>
        /// Overflow wraps in an unchecked context, so add(Int32.MaxValue, 1) gives Int32.MinValue.
        /// </summary>
        public static Int32 add(Int32 a, Int32 b)
        {
            return a + b;
        }

        public static Int64 addl(Int64 a, Int64 b)
        {
            return a + b;
        }

        public static Int32 sub(Int32 a, Int32 b)
        {
            return a - b;
        }

        public static Int64 subl(Int64 a, Int64 b)
        {
            return a - b;
        }

        public static Int32 mul(Int32 a, Int32 b)
        {
            return a * b;
        }

        public static UInt32 mulu(UInt32 a, UInt32 b)
        {
            return a * b;
        }

        /// <summary>
        /// Truncates toward zero, so div(-7, 2) is -3. A zero divisor throws DivideByZeroException,
        /// and div(Int32.MinValue, -1) throws OverflowException.
        /// </summary>
        public static Int32 div(Int32 a, Int32 b)
        {
            return a / b;
        }

        public static UInt32 divu(UInt32 a, UInt32 b)
        {
            return a / b;
        }

        /// <summary>
        /// The remainder takes the dividend's sign: rem(-7, 2) is -1 and rem(7, -2) is 1. A zero
        /// divisor throws DivideByZeroException.
        /// </summary>
        public static Int32 rem(Int32 a, Int32 b)
        {
            return a % b;
        }

        public static UInt32 remu(UInt32 a, UInt32 b)
        {
            return a % b;
        }

        public static Int64 divl(Int64 a, Int64 b)
        {
            return a / b;
        }

        /// <summary>
        /// Unsigned division never sees a sign, so divul(UInt64.MaxValue, 2) is
        /// 9223372036854775807.
        /// </summary>
        public static UInt64 divul(UInt64 a, UInt64 b)
        {
            return a / b;
        }

        public static Int64 reml(Int64 a, Int64 b)
        {
            return a % b;
        }

        public static UInt64 remul(UInt64 a, UInt64 b)
        {
            return a % b;
        }

        public static Int64 mull(Int64 a, Int64 b)
        {
            return a * b;
        }

        public static UInt64 mulul(UInt64 a, UInt64 b)
        {
            return a * b;
        }

        /// <summary>
        /// Negating Int32.MinValue wraps back to Int32.MinValue in an unchecked context.
        /// </summary>
        public static Int32 neg(Int32 a)
        {
            return -a;
        }

        public static Int64 negl(Int64 a)
        {
            return -a;
        }

        /// <summary>
        /// C# uses only the low five bits of the count for 32-bit shifts, so shl(1, 33) gives 2,
        /// not 0.
        /// </summary>
        public static UInt32 shl(UInt32 a, UInt16 shift)
        {
            return a << shift;
        }

        /// <summary>
        /// For 64-bit shifts only the low six bits of the count are used, so shll(1, 65) is 2.
        /// </summary>
        public static UInt64 shll(UInt64 a, UInt16 shift)
        {
            return a << shift;
        }

        /// <summary>
        /// Arithmetic shift that copies the sign bit, so shr(-8, 1) is -4.
        /// </summary>
        public static Int32 shr(Int32 a, UInt16 shift)
        {
            return a >> shift;
        }

        public static Int64 shrl(Int64 a, UInt16 shift)
        {
            return a >> shift;
        }

        /// <summary>
        /// Logical shift that fills with zeros, so shru(0x80000000, 31) is 1, whereas shr on the
        /// same bits as an Int32 gives -1.
        /// </summary>
        public static UInt32 shru(UInt32 a, UInt16 shift)
        {
            return a >> shift;
        }

        public static UInt64 shrul(UInt64 a, UInt16 shift)
        {
            return a >> shift;
        }

        public static Boolean ceq(Int32 a, Int32 b)
        {
            return a == b;
        }

        public static Boolean ceql(Int64 a, Int64 b)
        {
            return a == b;
        }

        public static Boolean cgt(Int32 a, Int32 b)
        {
            return a > b;
        }

        /// <summary>
        /// Compares as unsigned, so the bit pattern 0xFFFFFFFF is greater than 1 here but is -1 for
        /// cgt.
        /// </summary>
        public static Boolean cgtu(UInt32 a, UInt32 b)
        {
            return a > b;
        }

        public static Boolean cgtl(Int64 a, Int64 b)
        {
            return a > b;
        }

        public static Boolean cgtul(UInt64 a, UInt64 b)
        {
            return a > b;
        }

        public static Boolean clt(Int32 a, Int32 b)
        {
            return a < b;
        }

        public static Boolean cltu(UInt32 a, UInt32 b)
        {
            return a < b;
        }

        public static Boolean cltl(Int64 a, Int64 b)
        {
            return a < b;
        }

        public static Boolean cltul(UInt64 a, UInt64 b)
        {
            return a < b;
        }

        // Floating

        public static Single addf(Single a, Single b)
        {
            return a + b;
        }

        public static Single subf(Single a, Single b)
        {
            return a - b;
        }

        public static Single mulf(Single a, Single b)
        {
            return a * b;
        }

        public static Single divf(Single a, Single b)
        {
            return a / b;
        }

        /// <summary>
        /// Floating remainder keeps the dividend's sign: remf(5.5f, 2f) is 1.5 and remf(-5.5f, 2f)
        /// is -1.5.
        /// </summary>
        public static Single remf(Single a, Single b)
        {
            return a % b;
        }

        public static Single negf(Single a)
        {
            return (-a);
        }

        public static Double addd(Double a, Double b)
        {
            return a + b;
        }

        public static Double subd(Double a, Double b)
        {
            return a - b;
        }

        public static Double muld(Double a, Double b)
        {
            return (Double)(a * b);
        }

        public static Double divd(Double a, Double b)
        {
            return a / b;
        }

        public static Double remd(Double a, Double b)
        {
            return a % b;
        }

        public static Double negd(Double a)
        {
            return -a;
        }

        /// <summary>
        /// A NaN operand makes this and the other floating comparisons return false, so NaN is
        /// never equal to itself.
        /// </summary>
        public static Boolean ceqf(Single a, Single b)
        {
            return a == b;
        }

        public static Boolean cgtf(Single a, Single b)
        {
            return a > b;
        }

        public static Boolean cltf(Single a, Single b)
        {
            return a < b;
        }

        public static Boolean ceqd(Double a, Double b)
        {
            return a == b;
        }

        public static Boolean cgtd(Double a, Double b)
        {
            return a > b;
        }

        public static Boolean cltd(Double a, Double b)
        {
            return a < b;
        }

        /// <summary>
        /// Single has a 24-bit mantissa, so large values round: ci4f(16777217) gives 16777216.
        /// </summary>
        public static Single ci4f(Int32 a)
        {
            return a;
        }

        public static Single cu4f(UInt32 a)
        {
            return a;
        }

        public static Single ci8f(Int64 a)
        {
            return a;
        }

        public static Single cu8f(UInt64 a)
        {
            return a;
        }

        // CHECK: Conversion from single to int truncates towards zero
        public static Int32 cfi4(Single a)
        {
            return (Int32)a;
        }

        /// <summary>
        /// A negative, NaN or too large input gives an unspecified value in an unchecked context
        /// rather than an exception.
        /// </summary>
        public static UInt32 cfu4(Single a)
        {
            return (UInt32)a;
        }

        public static Int64 cfi8(Single a)
        {
            return (Int64)a;
        }

        public static UInt64 cfu8(Single a)
        {
            return (UInt64)a;
        }

        public static Double ci4d(Int32 a)
        {
            return a;
        }

        public static Double cu4d(UInt32 a)
        {
            return a;
        }

        public static Double ci8d(Int64 a)
        {
            return a;
        }

        public static Double cu8d(UInt64 a)
        {
            return a;
        }

        /// <summary>
        /// Truncates toward zero, so cdi4(-2.7) is -2. Out-of-range or NaN inputs give an
        /// unspecified value in an unchecked context.
        /// </summary>
        public static Int32 cdi4(Double a)
        {
            return (Int32)a;
        }

        public static UInt32 cdu4(Double a)
        {
            return (UInt32)a;
        }

        public static Int64 cdi8(Double a)
        {
            return (Int64)a;
        }

        public static UInt64 cdu8(Double a)
        {
            return (UInt64)a;
        }

        public static Double cfd(Single a)
        {
            return a;
        }

        /// <summary>
        /// Rounds to the nearest Single, and Double values beyond Single's range become infinity.
        /// </summary>
        public static Single cdf(Double a)
        {
            return (Single)a;
        }

        /// <summary>
        /// Each math helper widens the argument to Double, calls System.Math and narrows the result
        /// back to Single.
        /// </summary>
        public static Single Sin(Single a)
        {
            return (Single)(System.Math.Sin(a));
        }

        public static Single Cos(Single a)
        {
            return (Single)(System.Math.Cos(a));
        }

        public static Single Tan(Single a)
        {
            return (Single)(System.Math.Tan(a));
        }

        public static Single Asin(Single a)
        {
            return (Single)(System.Math.Asin(a));
        }

        public static Single Acos(Single a)
        {
            return (Single)(System.Math.Acos(a));
        }

        public static Single Atan(Single a)
        {
            return (Single)(System.Math.Atan(a));
        }

        public static Single Exp(Single a)
        {
            return (Single)(System.Math.Exp(a));
        }

        public static Single Log(Single a)
        {
            return (Single)(System.Math.Log(a));
        }

        public static Single Log10(Single a)
        {
            return (Single)(System.Math.Log10(a));
        }

        public static Single Sqrt(Single a)
        {
            return (Single)(System.Math.Sqrt(a));
        }

        public static Single Pow(Single a, Single b)
        {
            return (Single)(System.Math.Pow(a, b));
        }

        /// <summary>
        /// The UInt32 exponent is widened to Double for System.Math.Pow, so PowU4(2f, 10) is 1024.
        /// </summary>
        public static Single PowU4(Single a, UInt32 b)
        {
            return (Single)(System.Math.Pow(a, b));
        }

        public static Single PowI4(Single a, Int32 b)
        {
            return (Single)(System.Math.Pow(a, b));
        }

        /// <summary>
        /// Multiplies in Double and adds 0.5 before the truncating cast, which rounds halves
        /// upward: U4mulF(10, 0.25f) is 2.5 + 0.5 = 3.
        /// </summary>
        public static UInt32 U4mulF(UInt32 a, Single b)
        {
            return (UInt32)(((Double)a * b) + 0.5);
        }

        /// <summary>
        /// Uses the same rounding for division: U4divF(7, 2) is 3.5 + 0.5 = 4, and U4divF(7, 4) is
        /// 1.75 + 0.5 = 2.25, cast to 2. Results outside the UInt32 range, such as those from a
        /// negative or zero divisor, are unspecified in an unchecked context.
        /// </summary>
        public static UInt32 U4divF(UInt32 a, Single b)
        {
            return (UInt32)(((Double)a / b) + 0.5);
        }
    }
}
