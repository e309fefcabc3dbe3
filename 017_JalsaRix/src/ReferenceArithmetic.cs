/*
 * Implements two IEC 61131 standard functions as sets of static overloads. EXPT raises a REAL or
 * LREAL base to an integer or real exponent through Math.Pow. GE tests whether the first of two
 * values of the same elementary type is greater than or equal to the second. Each concrete type
 * pair has a plain __Process overload that returns the value and a __Process_ENO twin that writes
 * the same value to an out parameter and returns a success flag. The flag starts true and can be
 * cleared only in the floating-point overloads, by reading the IEEE 754 bits of the result or
 * inputs and matching infinity or one NaN pattern.
 */
namespace JalsaRix {
    using System;
    using System.Xml.Serialization;
    using System.Iec61131Lib;
    /// <summary>
    /// The EXPT overloads fall into two groups. REAL bases compute in double and narrow the result
    /// to float, while LREAL bases keep the double from Math.Pow. Within each group the exponent
    /// type picks the overload, so an SINT and a DINT exponent run the same arithmetic with
    /// different widening.
    /// </summary>
    [FUNCTION(@"ANY_REAL", IsInline = true)]
    public static class EXPT {
        public static void __Process(ref Any EXPT, [NameVisible(false),VAR_INPUT(@"ANY_REAL", true)] ref Any IN1, [NameVisible(false),VAR_INPUT(@"ANY_NUM", true)] ref Any IN2) {
            return;
        }
        /// <summary>
        /// The sbyte exponent widens exactly to double, so Math.Pow sees an integral exponent; with
        /// IN1 = 2 and IN2 = -3 the double result 0.125 narrows to 0.125f. The narrowing cast to
        /// float turns any magnitude above float's range into infinity instead of throwing.
        /// </summary>
        public static float __Process([NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"SINT", true)] sbyte IN2) {
            return ((float)(Math.Pow(((double)(IN1)), IN2)));
        }
        /// <summary>
        /// Computes the same value as the matching __Process overload, then returns true unless the
        /// float result or IN1 is infinite or equals the NaN bit pattern 0xffc00000. EXPT is
        /// assigned in every case, so callers must read the return value to know whether it is
        /// usable.
        /// </summary>
        public unsafe static bool __Process_ENO(out float EXPT, [NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"SINT", true)] sbyte IN2) {
            bool result = true;
            EXPT = ((float)(Math.Pow(((double)(IN1)), IN2)));
            // The out parameter is copied into a local because taking the address of an out
            // parameter would need a fixed statement. The local and the by-value IN1 can be
            // addressed directly.
            float __EXPTValue = EXPT;
            // The pointer read takes the four float bytes as a uint without conversion, which
            // exposes the IEEE 754 layout: sign in bit 31, exponent in bits 23-30, fraction below.
            uint __EXPTAsUint = *((uint*)(&__EXPTValue));
            uint __IN1AsUint = *((uint*)(&IN1));
            // Masking off the sign and comparing to 0x7f800000 matches both +infinity and
            // -infinity, while the NaN test compares the whole word. Example: IN1 = 10 and IN2 =
            // 39 give 1e39 in double, which exceeds float's maximum of about 3.4e38, narrows to
            // +infinity and clears the flag.
            if (((__EXPTAsUint & 0x7fffffff) == 0x7f800000) || (__EXPTAsUint == 0xffc00000) || ((__IN1AsUint & 0x7fffffff) == 0x7f800000) || (__IN1AsUint == 0xffc00000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// A byte exponent is never negative. IN2 = 0 gives 1 for any finite base, zero included,
        /// and larger exponents repeat the base's magnitude upward or downward from 1.
        /// </summary>
        public static float __Process([NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"USINT", true)] byte IN2) {
            return ((float)(Math.Pow(((double)(IN1)), IN2)));
        }
        /// <summary>
        /// With IN1 = 0 the result is 0 for every nonzero byte exponent and 1 for zero, so a zero
        /// base never clears the flag in this overload.
        /// </summary>
        public unsafe static bool __Process_ENO(out float EXPT, [NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"USINT", true)] byte IN2) {
            bool result = true;
            EXPT = ((float)(Math.Pow(((double)(IN1)), IN2)));
            float __EXPTValue = EXPT;
            uint __EXPTAsUint = *((uint*)(&__EXPTValue));
            uint __IN1AsUint = *((uint*)(&IN1));
            if (((__EXPTAsUint & 0x7fffffff) == 0x7f800000) || (__EXPTAsUint == 0xffc00000) || ((__IN1AsUint & 0x7fffffff) == 0x7f800000) || (__IN1AsUint == 0xffc00000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Short exponents reach ±32767, so even modest bases overflow float: IN1 = 2 with IN2 =
        /// 128 gives 2^128, one unit in the last place above float's maximum, which narrows to
        /// infinity.
        /// </summary>
        public static float __Process([NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"INT", true)] short IN2) {
            return ((float)(Math.Pow(((double)(IN1)), IN2)));
        }
        /// <summary>
        /// A zero base with a negative exponent drives the result to infinity: IN1 = 0 and IN2 = -1
        /// make Math.Pow return +infinity, so EXPT is infinite and the flag is false.
        /// </summary>
        public unsafe static bool __Process_ENO(out float EXPT, [NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"INT", true)] short IN2) {
            bool result = true;
            EXPT = ((float)(Math.Pow(((double)(IN1)), IN2)));
            float __EXPTValue = EXPT;
            uint __EXPTAsUint = *((uint*)(&__EXPTValue));
            uint __IN1AsUint = *((uint*)(&IN1));
            if (((__EXPTAsUint & 0x7fffffff) == 0x7f800000) || (__EXPTAsUint == 0xffc00000) || ((__IN1AsUint & 0x7fffffff) == 0x7f800000) || (__IN1AsUint == 0xffc00000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// UINT exponents widen to double exactly and are never negative. The result overflows only
        /// when the base magnitude exceeds 1, and it shrinks toward zero when the magnitude is
        /// below 1.
        /// </summary>
        public static float __Process([NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"UINT", true)] ushort IN2) {
            return ((float)(Math.Pow(((double)(IN1)), IN2)));
        }
        /// <summary>
        /// Underflow is not flagged: IN1 = 0.5 with IN2 = 200 gives about 6.2e-61, which narrows to
        /// 0f. The flag stays true because zero is neither infinity nor the NaN pattern.
        /// </summary>
        public unsafe static bool __Process_ENO(out float EXPT, [NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"UINT", true)] ushort IN2) {
            bool result = true;
            EXPT = ((float)(Math.Pow(((double)(IN1)), IN2)));
            float __EXPTValue = EXPT;
            uint __EXPTAsUint = *((uint*)(&__EXPTValue));
            uint __IN1AsUint = *((uint*)(&IN1));
            if (((__EXPTAsUint & 0x7fffffff) == 0x7f800000) || (__EXPTAsUint == 0xffc00000) || ((__IN1AsUint & 0x7fffffff) == 0x7f800000) || (__IN1AsUint == 0xffc00000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// The int exponent is converted to double for Math.Pow, and every int value fits exactly,
        /// so no rounding enters before the power is taken.
        /// </summary>
        public static float __Process([NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"DINT", true)] int IN2) {
            return ((float)(Math.Pow(((double)(IN1)), IN2)));
        }
        /// <summary>
        /// An infinite base clears the flag even when the result is finite: IN1 = +infinity with
        /// IN2 = -1 gives 0, yet the IN1 test sets the flag to false.
        /// </summary>
        public unsafe static bool __Process_ENO(out float EXPT, [NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"DINT", true)] int IN2) {
            bool result = true;
            EXPT = ((float)(Math.Pow(((double)(IN1)), IN2)));
            float __EXPTValue = EXPT;
            uint __EXPTAsUint = *((uint*)(&__EXPTValue));
            uint __IN1AsUint = *((uint*)(&IN1));
            if (((__EXPTAsUint & 0x7fffffff) == 0x7f800000) || (__EXPTAsUint == 0xffc00000) || ((__IN1AsUint & 0x7fffffff) == 0x7f800000) || (__IN1AsUint == 0xffc00000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// UDINT exponents up to about 4.29e9 also convert exactly to double. Any base magnitude
        /// above 1 overflows float long before such exponents are reached.
        /// </summary>
        public static float __Process([NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"UDINT", true)] uint IN2) {
            return ((float)(Math.Pow(((double)(IN1)), IN2)));
        }
        /// <summary>
        /// The exponent is an integer type with no infinity or NaN to test, so only EXPT and IN1
        /// are examined, exactly as in the DINT variant.
        /// </summary>
        public unsafe static bool __Process_ENO(out float EXPT, [NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"UDINT", true)] uint IN2) {
            bool result = true;
            EXPT = ((float)(Math.Pow(((double)(IN1)), IN2)));
            float __EXPTValue = EXPT;
            uint __EXPTAsUint = *((uint*)(&__EXPTValue));
            uint __IN1AsUint = *((uint*)(&IN1));
            if (((__EXPTAsUint & 0x7fffffff) == 0x7f800000) || (__EXPTAsUint == 0xffc00000) || ((__IN1AsUint & 0x7fffffff) == 0x7f800000) || (__IN1AsUint == 0xffc00000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// A long exponent converts to double implicitly, which rounds values beyond 2^53; for
        /// example 2^53 + 1 converts to 2^53 before the power is taken.
        /// </summary>
        public static float __Process([NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"LINT", true)] long IN2) {
            return ((float)(Math.Pow(((double)(IN1)), IN2)));
        }
        /// <summary>
        /// Uses the same flag rule as the other integer-exponent REAL overloads: only the float
        /// result and the float base are reinterpreted and tested.
        /// </summary>
        public unsafe static bool __Process_ENO(out float EXPT, [NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"LINT", true)] long IN2) {
            bool result = true;
            EXPT = ((float)(Math.Pow(((double)(IN1)), IN2)));
            float __EXPTValue = EXPT;
            uint __EXPTAsUint = *((uint*)(&__EXPTValue));
            uint __IN1AsUint = *((uint*)(&IN1));
            if (((__EXPTAsUint & 0x7fffffff) == 0x7f800000) || (__EXPTAsUint == 0xffc00000) || ((__IN1AsUint & 0x7fffffff) == 0x7f800000) || (__IN1AsUint == 0xffc00000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Both operands widen to double, so a fractional exponent is honoured; IN1 = 4 with IN2 =
        /// 0.5 gives 2. A negative base with a non-integral exponent, such as -8 raised to 0.5, has
        /// no real result, and Math.Pow returns NaN.
        /// </summary>
        public static float __Process([NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"REAL", true)] float IN2) {
            return ((float)(Math.Pow(((double)(IN1)), ((double)(IN2)))));
        }
        /// <summary>
        /// Because the exponent is itself a float, this variant adds a third test that applies the
        /// same infinity mask and NaN pattern to IN2. An infinite exponent therefore clears the
        /// flag even when the result is finite, as with IN1 = 0.5 and IN2 = +infinity giving 0.
        /// </summary>
        public unsafe static bool __Process_ENO(out float EXPT, [NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"REAL", true)] float IN2) {
            bool result = true;
            EXPT = ((float)(Math.Pow(((double)(IN1)), ((double)(IN2)))));
            float __EXPTValue = EXPT;
            uint __EXPTAsUint = *((uint*)(&__EXPTValue));
            uint __IN1AsUint = *((uint*)(&IN1));
            uint __IN2AsUint = *((uint*)(&IN2));
            if (((__EXPTAsUint & 0x7fffffff) == 0x7f800000) || (__EXPTAsUint == 0xffc00000) || ((__IN1AsUint & 0x7fffffff) == 0x7f800000) || (__IN1AsUint == 0xffc00000) || ((__IN2AsUint & 0x7fffffff) == 0x7f800000) || (__IN2AsUint == 0xffc00000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// The double exponent is used as it is. Only the base widens, and the double result is
        /// narrowed to float as in every REAL-base overload.
        /// </summary>
        public static float __Process([NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"LREAL", true)] double IN2) {
            return ((float)(Math.Pow(((double)(IN1)), ((double)(IN2)))));
        }
        /// <summary>
        /// The float base and result are tested as masked uint words. The double exponent is tested
        /// as whole 64-bit words against +infinity (0x7FF0000000000000), -infinity
        /// (0xFFF0000000000000) and the NaN pattern 0xFFF8000000000000.
        /// </summary>
        public unsafe static bool __Process_ENO(out float EXPT, [NameVisible(false),VAR_INPUT(@"REAL")] float IN1, [NameVisible(false),VAR_INPUT(@"LREAL", true)] double IN2) {
            bool result = true;
            EXPT = ((float)(Math.Pow(((double)(IN1)), ((double)(IN2)))));
            float __EXPTValue = EXPT;
            uint __EXPTAsUint = *((uint*)(&__EXPTValue));
            uint __IN1AsUint = *((uint*)(&IN1));
            // Reading the eight double bytes as a ulong exposes the IEEE 754 double layout, which
            // has an 11-bit exponent instead of float's 8 bits, so the float mask tests cannot be
            // reused for IN2.
            ulong __IN2AsLong = *((ulong*)(&IN2));
            if (((__EXPTAsUint & 0x7fffffff) == 0x7f800000) || (__EXPTAsUint == 0xffc00000) || ((__IN1AsUint & 0x7fffffff) == 0x7f800000) || (__IN1AsUint == 0xffc00000) || (__IN2AsLong == 0x7FF0000000000000) || (__IN2AsLong == 0xFFF0000000000000) || (__IN2AsLong == 0xFFF8000000000000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// LREAL bases keep the full double result with no narrowing, so overflow needs a result
        /// past double's maximum of about 1.8e308. IN1 = 10 with IN2 = 39 gives a finite 1e39 here,
        /// whereas the REAL-base overload yields infinity.
        /// </summary>
        public static double __Process([NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"SINT", true)] sbyte IN2) {
            return Math.Pow(IN1, IN2);
        }
        /// <summary>
        /// Double values are tested against the three exact 64-bit patterns rather than with a
        /// mask, listing +infinity and -infinity separately. The flag is cleared when EXPT or IN1
        /// matches any of them.
        /// </summary>
        public unsafe static bool __Process_ENO(out double EXPT, [NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"SINT", true)] sbyte IN2) {
            bool result = true;
            EXPT = Math.Pow(IN1, IN2);
            // The result is copied to a local for the same reason as in the float variants: the
            // out parameter cannot be addressed without pinning.
            double __EXPTValue = EXPT;
            ulong __EXPTAsLong = *((ulong*)(&__EXPTValue));
            ulong __IN1AsLong = *((ulong*)(&IN1));
            if ((__EXPTAsLong == 0x7FF0000000000000) || (__EXPTAsLong == 0xFFF0000000000000) || (__EXPTAsLong == 0xFFF8000000000000) || (__IN1AsLong == 0x7FF0000000000000) || (__IN1AsLong == 0xFFF0000000000000) || (__IN1AsLong == 0xFFF8000000000000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Byte exponents stay within 0 to 255, so a double result overflows only for base
        /// magnitudes above about 16.2, where the 255th power passes 1.8e308.
        /// </summary>
        public static double __Process([NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"USINT", true)] byte IN2) {
            return Math.Pow(IN1, IN2);
        }
        /// <summary>
        /// A negative base with an integral exponent keeps the sign rule of repeated
        /// multiplication: IN1 = -2 with IN2 = 3 gives -8 and a true flag.
        /// </summary>
        public unsafe static bool __Process_ENO(out double EXPT, [NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"USINT", true)] byte IN2) {
            bool result = true;
            EXPT = Math.Pow(IN1, IN2);
            double __EXPTValue = EXPT;
            ulong __EXPTAsLong = *((ulong*)(&__EXPTValue));
            ulong __IN1AsLong = *((ulong*)(&IN1));
            if ((__EXPTAsLong == 0x7FF0000000000000) || (__EXPTAsLong == 0xFFF0000000000000) || (__EXPTAsLong == 0xFFF8000000000000) || (__IN1AsLong == 0x7FF0000000000000) || (__IN1AsLong == 0xFFF0000000000000) || (__IN1AsLong == 0xFFF8000000000000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Short exponents can leave double's range at both ends: IN1 = 10 with IN2 = 309 gives
        /// +infinity, and IN1 = 10 with IN2 = -400 underflows to 0.
        /// </summary>
        public static double __Process([NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"INT", true)] short IN2) {
            return Math.Pow(IN1, IN2);
        }
        /// <summary>
        /// An overflowed result clears the flag through the EXPT tests, while an underflow to zero
        /// passes. IN1 = -10 with IN2 = 309 gives -infinity, which matches 0xFFF0000000000000.
        /// </summary>
        public unsafe static bool __Process_ENO(out double EXPT, [NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"INT", true)] short IN2) {
            bool result = true;
            EXPT = Math.Pow(IN1, IN2);
            double __EXPTValue = EXPT;
            ulong __EXPTAsLong = *((ulong*)(&__EXPTValue));
            ulong __IN1AsLong = *((ulong*)(&IN1));
            if ((__EXPTAsLong == 0x7FF0000000000000) || (__EXPTAsLong == 0xFFF0000000000000) || (__EXPTAsLong == 0xFFF8000000000000) || (__IN1AsLong == 0x7FF0000000000000) || (__IN1AsLong == 0xFFF0000000000000) || (__IN1AsLong == 0xFFF8000000000000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// UINT exponents are non-negative, so a zero base gives 0, or 1 when IN2 = 0, and never
        /// infinity.
        /// </summary>
        public static double __Process([NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"UINT", true)] ushort IN2) {
            return Math.Pow(IN1, IN2);
        }
        public unsafe static bool __Process_ENO(out double EXPT, [NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"UINT", true)] ushort IN2) {
            bool result = true;
            EXPT = Math.Pow(IN1, IN2);
            double __EXPTValue = EXPT;
            ulong __EXPTAsLong = *((ulong*)(&__EXPTValue));
            ulong __IN1AsLong = *((ulong*)(&IN1));
            if ((__EXPTAsLong == 0x7FF0000000000000) || (__EXPTAsLong == 0xFFF0000000000000) || (__EXPTAsLong == 0xFFF8000000000000) || (__IN1AsLong == 0x7FF0000000000000) || (__IN1AsLong == 0xFFF0000000000000) || (__IN1AsLong == 0xFFF8000000000000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Every int converts exactly to double, so Math.Pow receives the exponent without
        /// rounding; IN1 = 2 with IN2 = -1100 underflows to 0.
        /// </summary>
        public static double __Process([NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"DINT", true)] int IN2) {
            return Math.Pow(IN1, IN2);
        }
        /// <summary>
        /// A zero base with a negative exponent yields infinity here as well: IN1 = 0 and IN2 = -2
        /// give +infinity and a false flag.
        /// </summary>
        public unsafe static bool __Process_ENO(out double EXPT, [NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"DINT", true)] int IN2) {
            bool result = true;
            EXPT = Math.Pow(IN1, IN2);
            double __EXPTValue = EXPT;
            ulong __EXPTAsLong = *((ulong*)(&__EXPTValue));
            ulong __IN1AsLong = *((ulong*)(&IN1));
            if ((__EXPTAsLong == 0x7FF0000000000000) || (__EXPTAsLong == 0xFFF0000000000000) || (__EXPTAsLong == 0xFFF8000000000000) || (__IN1AsLong == 0x7FF0000000000000) || (__IN1AsLong == 0xFFF0000000000000) || (__IN1AsLong == 0xFFF8000000000000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// IN1 = 1 keeps the result at 1 for any exponent, and IN1 = -1 gives 1 or -1 depending on
        /// whether the exponent is even or odd.
        /// </summary>
        public static double __Process([NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"UDINT", true)] uint IN2) {
            return Math.Pow(IN1, IN2);
        }
        /// <summary>
        /// Clears the flag on the same six patterns as the other LREAL integer-exponent overloads:
        /// three for EXPT and three for IN1.
        /// </summary>
        public unsafe static bool __Process_ENO(out double EXPT, [NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"UDINT", true)] uint IN2) {
            bool result = true;
            EXPT = Math.Pow(IN1, IN2);
            double __EXPTValue = EXPT;
            ulong __EXPTAsLong = *((ulong*)(&__EXPTValue));
            ulong __IN1AsLong = *((ulong*)(&IN1));
            if ((__EXPTAsLong == 0x7FF0000000000000) || (__EXPTAsLong == 0xFFF0000000000000) || (__EXPTAsLong == 0xFFF8000000000000) || (__IN1AsLong == 0x7FF0000000000000) || (__IN1AsLong == 0xFFF0000000000000) || (__IN1AsLong == 0xFFF8000000000000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// The long exponent converts to double and rounds beyond 2^53, which changes the parity
        /// Math.Pow sees. For example, -1 raised to 2^53 + 1 is computed as -1 raised to 2^53,
        /// giving 1.
        /// </summary>
        public static double __Process([NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"LINT", true)] long IN2) {
            return Math.Pow(IN1, IN2);
        }
        public unsafe static bool __Process_ENO(out double EXPT, [NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"LINT", true)] long IN2) {
            bool result = true;
            EXPT = Math.Pow(IN1, IN2);
            double __EXPTValue = EXPT;
            ulong __EXPTAsLong = *((ulong*)(&__EXPTValue));
            ulong __IN1AsLong = *((ulong*)(&IN1));
            if ((__EXPTAsLong == 0x7FF0000000000000) || (__EXPTAsLong == 0xFFF0000000000000) || (__EXPTAsLong == 0xFFF8000000000000) || (__IN1AsLong == 0x7FF0000000000000) || (__IN1AsLong == 0xFFF0000000000000) || (__IN1AsLong == 0xFFF8000000000000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// The float exponent widens to double exactly, so 0.1f reaches Math.Pow as about
        /// 0.10000000149 rather than 0.1, and IN1 = 10 gives a result slightly above 10^0.1.
        /// </summary>
        public static double __Process([NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"REAL", true)] float IN2) {
            return Math.Pow(IN1, ((double)(IN2)));
        }
        /// <summary>
        /// Mixes both encodings. The double base and result use the three whole-word 64-bit tests,
        /// and the float exponent uses the masked 32-bit infinity test plus the 0xffc00000 NaN
        /// word.
        /// </summary>
        public unsafe static bool __Process_ENO(out double EXPT, [NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"REAL", true)] float IN2) {
            bool result = true;
            EXPT = Math.Pow(IN1, ((double)(IN2)));
            double __EXPTValue = EXPT;
            ulong __EXPTAsLong = *((ulong*)(&__EXPTValue));
            ulong __IN1AsLong = *((ulong*)(&IN1));
            uint __IN2AsUint = *((uint*)(&IN2));
            if ((__EXPTAsLong == 0x7FF0000000000000) || (__EXPTAsLong == 0xFFF0000000000000) || (__EXPTAsLong == 0xFFF8000000000000) || (__IN1AsLong == 0x7FF0000000000000) || (__IN1AsLong == 0xFFF0000000000000) || (__IN1AsLong == 0xFFF8000000000000) || ((__IN2AsUint & 0x7fffffff) == 0x7f800000) || (__IN2AsUint == 0xffc00000)) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Both operands are already double, so Math.Pow's result is returned unchanged, including
        /// NaN for a negative base with a fractional exponent.
        /// </summary>
        public static double __Process([NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"LREAL", true)] double IN2) {
            return Math.Pow(IN1, IN2);
        }
        /// <summary>
        /// All three values are tested with the 64-bit patterns, so an infinite exponent clears the
        /// flag even when the result is finite, as with IN1 = 0.5 and IN2 = +infinity giving 0.
        /// </summary>
        public unsafe static bool __Process_ENO(out double EXPT, [NameVisible(false),VAR_INPUT(@"LREAL")] double IN1, [NameVisible(false),VAR_INPUT(@"LREAL", true)] double IN2) {
            bool result = true;
            EXPT = Math.Pow(IN1, IN2);
            double __EXPTValue = EXPT;
            ulong __EXPTAsLong = *((ulong*)(&__EXPTValue));
            ulong __IN1AsLong = *((ulong*)(&IN1));
            ulong __IN2AsLong = *((ulong*)(&IN2));
            if ((__EXPTAsLong == 0x7FF0000000000000) || (__EXPTAsLong == 0xFFF0000000000000) || (__EXPTAsLong == 0xFFF8000000000000) || (__IN1AsLong == 0x7FF0000000000000) || (__IN1AsLong == 0xFFF0000000000000) || (__IN1AsLong == 0xFFF8000000000000) || (__IN2AsLong == 0x7FF0000000000000) || (__IN2AsLong == 0xFFF0000000000000) || (__IN2AsLong == 0xFFF8000000000000)) {
                result = false;
            }
            return result;
        }
    }
    /// <summary>
    /// Each GE type pair has a plain overload and an ENO twin. Only the REAL and LREAL twins can
    /// return false, and they decide from the inputs alone, since OUT is a bool with no special
    /// values.
    /// </summary>
    [FUNCTION(@"BOOL", IsInline = true)]
    [ExtensibleAttribute(false)]
    public static class GE {
        public static bool __Process([NameVisible(false),VAR_INPUT(@"ANY_ELEMENTARY", true)] ref Any IN1, [NameVisible(false),VAR_INPUT(@"ANY_ELEMENTARY", true)] ref Any IN2) {
            return false;
        }
        /// <summary>
        /// Bools are mapped to 0 and 1 before comparing, so the only false case is IN1 = false with
        /// IN2 = true. The other three combinations give true.
        /// </summary>
        public static bool __Process([NameVisible(false),VAR_INPUT(@"BOOL", true)] bool IN1, [NameVisible(false),VAR_INPUT(@"BOOl", true)] bool IN2) {
            return (IN1?1:0)>=(IN2?1:0);
        }
        public unsafe static bool __Process_ENO(out bool OUT, [NameVisible(false),VAR_INPUT(@"BOOL", true)] bool IN1, [NameVisible(false),VAR_INPUT(@"BOOL", true)] bool IN2) {
            bool result = true;
            // The trailing conditional maps the comparison to true or false unchanged, so OUT
            // equals the plain overload's result, and the flag is always true.
            OUT = (IN1?1:0)>=(IN2?1:0)?1==1:0==1;
            return result;
        }
        /// <summary>
        /// Signed comparison: IN1 = -1 against IN2 = 1 gives false, whereas the same bytes read as
        /// USINT would be 255 against 1 and give true.
        /// </summary>
        public static bool __Process([NameVisible(false),VAR_INPUT(@"SINT", true)] sbyte IN1, [NameVisible(false),VAR_INPUT(@"SINT", true)] sbyte IN2) {
            return IN1>=IN2;
        }
        public unsafe static bool __Process_ENO(out bool OUT, [NameVisible(false),VAR_INPUT(@"SINT", true)] sbyte IN1, [NameVisible(false),VAR_INPUT(@"SINT", true)] sbyte IN2) {
            bool result = true;
            OUT = IN1>=IN2;
            return result;
        }
        /// <summary>
        /// Both bytes are promoted to int before the comparison, which cannot change their order.
        /// </summary>
        public static bool __Process([NameVisible(false),VAR_INPUT(@"USINT", true)] byte IN1, [NameVisible(false),VAR_INPUT(@"USINT", true)] byte IN2) {
            return IN1>=IN2;
        }
        public unsafe static bool __Process_ENO(out bool OUT, [NameVisible(false),VAR_INPUT(@"USINT", true)] byte IN1, [NameVisible(false),VAR_INPUT(@"USINT", true)] byte IN2) {
            bool result = true;
            OUT = IN1>=IN2;
            return result;
        }
        public static bool __Process([NameVisible(false),VAR_INPUT(@"INT", true)] short IN1, [NameVisible(false),VAR_INPUT(@"INT", true)] short IN2) {
            return IN1>=IN2;
        }
        public unsafe static bool __Process_ENO(out bool OUT, [NameVisible(false),VAR_INPUT(@"INT", true)] short IN1, [NameVisible(false),VAR_INPUT(@"INT", true)] short IN2) {
            bool result = true;
            OUT = IN1>=IN2;
            return result;
        }
        public static bool __Process([NameVisible(false),VAR_INPUT(@"UINT", true)] ushort IN1, [NameVisible(false),VAR_INPUT(@"UINT", true)] ushort IN2) {
            return IN1>=IN2;
        }
        public unsafe static bool __Process_ENO(out bool OUT, [NameVisible(false),VAR_INPUT(@"UINT", true)] ushort IN1, [NameVisible(false),VAR_INPUT(@"UINT", true)] ushort IN2) {
            bool result = true;
            OUT = IN1>=IN2;
            return result;
        }
        public static bool __Process([NameVisible(false),VAR_INPUT(@"DINT", true)] int IN1, [NameVisible(false),VAR_INPUT(@"DINT", true)] int IN2) {
            return IN1>=IN2;
        }
        public unsafe static bool __Process_ENO(out bool OUT, [NameVisible(false),VAR_INPUT(@"DINT", true)] int IN1, [NameVisible(false),VAR_INPUT(@"DINT", true)] int IN2) {
            bool result = true;
            OUT = IN1>=IN2;
            return result;
        }
        /// <summary>
        /// uint operands compare as unsigned, so 0x80000000 (2147483648) is greater than 1 here,
        /// unlike the DINT overload, where the same bits are negative.
        /// </summary>
        public static bool __Process([NameVisible(false),VAR_INPUT(@"UDINT", true)] uint IN1, [NameVisible(false),VAR_INPUT(@"UDINT", true)] uint IN2) {
            return IN1>=IN2;
        }
        public unsafe static bool __Process_ENO(out bool OUT, [NameVisible(false),VAR_INPUT(@"UDINT", true)] uint IN1, [NameVisible(false),VAR_INPUT(@"UDINT", true)] uint IN2) {
            bool result = true;
            OUT = IN1>=IN2;
            return result;
        }
        /// <summary>
        /// The comparison of long values is exact across the whole range, with no conversion to
        /// floating point.
        /// </summary>
        public static bool __Process([NameVisible(false),VAR_INPUT(@"LINT", true)] long IN1, [NameVisible(false),VAR_INPUT(@"LINT", true)] long IN2) {
            return IN1>=IN2;
        }
        public unsafe static bool __Process_ENO(out bool OUT, [NameVisible(false),VAR_INPUT(@"LINT", true)] long IN1, [NameVisible(false),VAR_INPUT(@"LINT", true)] long IN2) {
            bool result = true;
            OUT = IN1>=IN2;
            return result;
        }
        /// <summary>
        /// Follows IEEE comparison rules: if either operand is NaN the result is false, and -0
        /// &gt;= +0 is true because the two zeros compare equal.
        /// </summary>
        public static bool __Process([NameVisible(false),VAR_INPUT(@"REAL", true)] float IN1, [NameVisible(false),VAR_INPUT(@"REAL", true)] float IN2) {
            return IN1>=IN2;
        }
        /// <summary>
        /// OUT is computed first and kept even when the flag is cleared. The flag goes false when
        /// either input is infinite or matches 0xffc00000, so IN1 = +infinity with IN2 = 1 gives
        /// OUT true and a false return.
        /// </summary>
        public unsafe static bool __Process_ENO(out bool OUT, [NameVisible(false),VAR_INPUT(@"REAL", true)] float IN1, [NameVisible(false),VAR_INPUT(@"REAL", true)] float IN2) {
            bool result = true;
            OUT = IN1>=IN2;
            uint __IN1AsUint = *((uint*)(&IN1));
            uint __IN2AsUint = *((uint*)(&IN2));
            if (((__IN1AsUint & 0x7fffffff) == 0x7f800000) || (__IN1AsUint == 0xffc00000) || ((__IN2AsUint & 0x7fffffff) == 0x7f800000) || (__IN2AsUint == 0xffc00000)) {
                result = false;
            }
            return result;
        }
        public static bool __Process([NameVisible(false),VAR_INPUT(@"LREAL", true)] double IN1, [NameVisible(false),VAR_INPUT(@"LREAL", true)] double IN2) {
            return IN1>=IN2;
        }
        /// <summary>
        /// Applies the same rule with the 64-bit patterns for +infinity, -infinity and
        /// 0xFFF8000000000000. Finite values, zeros and subnormals leave the flag true.
        /// </summary>
        public unsafe static bool __Process_ENO(out bool OUT, [NameVisible(false),VAR_INPUT(@"LREAL", true)] double IN1, [NameVisible(false),VAR_INPUT(@"LREAL", true)] double IN2) {
            bool result = true;
            OUT = IN1>=IN2;
            ulong __IN1AsLong = *((ulong*)(&IN1));
            ulong __IN2AsLong = *((ulong*)(&IN2));
            if ((__IN1AsLong == 0x7FF0000000000000) || (__IN1AsLong == 0xFFF0000000000000) || (__IN1AsLong == 0xFFF8000000000000) || (__IN2AsLong == 0x7FF0000000000000) || (__IN2AsLong == 0xFFF0000000000000) || (__IN2AsLong == 0xFFF8000000000000)) {
                result = false;
            }
            return result;
        }
    }
}
