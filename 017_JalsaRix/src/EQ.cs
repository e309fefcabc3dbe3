/*
 * Compares two values for equality, with an overload pair for each elementary type. In each pair,
 * __Process returns the comparison directly, while __Process_ENO writes it to OUT and returns a
 * separate success flag. For the BOOL and integer overloads that flag is constant true. For REAL
 * and LREAL the flag comes from the raw IEEE 754 bits of both inputs and is false on infinities
 * and on one specific NaN bit pattern. OUT still holds the result of == in that case.
 */
using System;
using Iec61131Lib = System.Iec61131Lib;
namespace JalsaRix
{
    /// <summary>Returns true if both values are equal.
    /// </summary>
    [Iec61131Lib.FUNCTION("BOOL",IsInline=true)]
    [Iec61131Lib.Extensible(true)]
    public static class EQ
    {
        public static System.Boolean __Process
            ([Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("ANY_ELEMENTARY", true)]
            ref Iec61131Lib.Any IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("ANY_ELEMENTARY", true)]
            ref Iec61131Lib.Any IN2)
        {
            return false;
        }

        /// <summary>
        /// This function calculates if first input is equal to second input
        /// </summary>
        public static System.Boolean __Process
             ([Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("BOOL", true)]
            bool IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("BOOl", true)]
            bool IN2)
        {
            // Two booleans are equal when both are true or both are false, which is the negation
            // of XOR.
            return IN1 == IN2;
        }

        public static System.Boolean __Process_ENO
            (out System.Boolean OUT,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("BOOL", true)]
            bool IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("BOOL", true)]
            bool IN2)
        {
            OUT = IN1 == IN2;
            // Comparing two booleans cannot fail, so the success flag is always true.
            return true;
        }

        /// <summary>
        /// The SINT through LINT overloads all follow one pattern: both operands share a type, so
        /// == compares exact integer values without any sign or width conversion between them, and
        /// the ENO variant always succeeds.
        /// </summary>
        public static System.Boolean __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("SINT", true)]
            SByte IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("SINT", true)]
            SByte IN2)
        {
            // Both SByte values are promoted to int before comparing, which preserves their
            // values, so -1 equals -1 and 127 differs from -128.
            return IN1 == IN2;
        }

        public static System.Boolean __Process_ENO(
            out System.Boolean OUT,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("SINT", true)]
            SByte IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("SINT", true)]
            SByte IN2)
        {
            OUT = IN1 == IN2;
            return true;
        }

        public static System.Boolean __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("USINT", true)]
            Byte IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("USINT", true)]
            Byte IN2)
        {
            return IN1 == IN2;
        }

        public static System.Boolean __Process_ENO(
            out System.Boolean OUT,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("USINT", true)]
            Byte IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("USINT", true)]
            Byte IN2)
        {
            OUT = IN1 == IN2;
            return true;
        }

        public static System.Boolean __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("INT", true)]
            Int16 IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("INT", true)]
            Int16 IN2)
        {
            // A 16-bit signed comparison; with matching parameter types, a negative value can
            // never equal a positive one.
            return IN1 == IN2;
        }

        public static System.Boolean __Process_ENO(
            out System.Boolean OUT,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("INT", true)]
            Int16 IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("INT", true)]
            Int16 IN2)
        {
            OUT = IN1 == IN2;
            return true;
        }

        public static System.Boolean __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("UINT", true)]
            UInt16 IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("UINT", true)]
            UInt16 IN2)
        {
            return IN1 == IN2;
        }

        public static System.Boolean __Process_ENO(
            out System.Boolean OUT,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("UINT", true)]
            UInt16 IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("UINT", true)]
            UInt16 IN2)
        {
            OUT = IN1 == IN2;
            return true;
        }

        public static System.Boolean __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DINT", true)]
            Int32 IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DINT", true)]
            Int32 IN2)
        {
            return IN1 == IN2;
        }

        public static System.Boolean __Process_ENO(
            out System.Boolean OUT,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DINT", true)]
            Int32 IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DINT", true)]
            Int32 IN2)
        {
            OUT = IN1 == IN2;
            return true;
        }

        public static System.Boolean __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("UDINT", true)]
            UInt32 IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("UDINT", true)]
            UInt32 IN2)
        {
            // Unsigned 32-bit equality, where 0xFFFFFFFF only equals itself.
            return IN1 == IN2;
        }

        public static System.Boolean __Process_ENO(
            out System.Boolean OUT,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("UDINT", true)]
            UInt32 IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("UDINT", true)]
            UInt32 IN2)
        {
            OUT = IN1 == IN2;
            return true;
        }

        public static System.Boolean __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LINT", true)]
            Int64 IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LINT", true)]
            Int64 IN2)
        {
            return IN1 == IN2;
        }

        public static System.Boolean __Process_ENO(
            out System.Boolean OUT,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LINT", true)]
            Int64 IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LINT", true)]
            Int64 IN2)
        {
            OUT = IN1 == IN2;
            return true;
        }

        public static System.Boolean __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("REAL", true)]
            Single IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("REAL", true)]
            Single IN2)
        {
            // Uses IEEE semantics: NaN is unequal to everything including itself, while +0.0 and
            // -0.0 compare equal.
            return IN1 == IN2;
        }

        public static unsafe bool __Process_ENO(
            out System.Boolean OUT,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("REAL", true)]
            Single IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("REAL", true)]
            Single IN2)
        {
            // OUT is assigned before the bit checks, so it carries the == result even when the
            // flag comes back false.
            OUT = IN1 == IN2;
            // The pointer cast reinterprets the float's 32 bits as an unsigned integer without
            // numeric conversion, which is why the method is unsafe.
            UInt32 in1Bits = *(UInt32*)&IN1;
            UInt32 in2Bits = *(UInt32*)&IN2;
            // Masking the sign bit with 0x7FFFFFFF makes 0x7F800000 match both +infinity and
            // -infinity (0xFF800000); the second test rejects the exact NaN bit pattern
            // 0xFFC00000. For example, 1.0f (0x3F800000) passes, while -infinity masks to
            // 0x7F800000 and makes the flag false.
            return ((in1Bits & 0x7FFFFFFFu) != 0x7F800000 &&
                    in1Bits != 0xFFC00000 &&
                    (in2Bits & 0x7FFFFFFF) != 0x7F800000 &&
                    in2Bits != 0xFFC00000);
        }

        public static System.Boolean __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LREAL", true)]
            Double IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LREAL", true)]
            Double IN2)
        {
            // Applies the same IEEE equality rules as REAL, at 64-bit precision.
            return IN1 == IN2;
        }

        public static unsafe bool __Process_ENO(
            out System.Boolean OUT,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LREAL", true)]
            Double IN1,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LREAL", true)]
            Double IN2)
        {
            OUT = IN1 == IN2;
            // Reinterprets each double's 64 bits for the pattern tests that follow.
            UInt64 in1Bits = *(UInt64*) &IN1;
            UInt64 in2Bits = *(UInt64*) &IN2;
            // Here the sign bit is not masked, so +infinity 0x7FF0000000000000 and -infinity
            // 0xFFF0000000000000 are listed separately, next to the NaN pattern
            // 0xFFF8000000000000. Any of these in either input makes the flag false; for example,
            // IN1 = 5.0 and IN2 = +infinity give OUT false and flag false.
            return (in1Bits != 0x7FF0000000000000 &&
                    in1Bits != 0xFFF8000000000000 &&
                    in1Bits != 0xFFF0000000000000 &&
                    in2Bits != 0x7FF0000000000000 &&
                    in2Bits != 0xFFF8000000000000 &&
                    in2Bits != 0xFFF0000000000000);
        }
    }
}
