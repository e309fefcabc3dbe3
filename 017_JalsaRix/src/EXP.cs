using System;
using Iec61131Lib = System.Iec61131Lib;
namespace JalsaRix
{
    [Iec61131Lib.FUNCTION("ANY_REAL",IsInline=true)]
    public static class EXP
    {
        /// <summary>Natural exponential.
        /// Returns e raised to the power of the input value.
        /// </summary>
        public static void __Process(
            ref Iec61131Lib.Any EXP,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("ANY_REAL", true)]
            ref Iec61131Lib.Any IN1)
        {
        }

        public static Single __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("REAL", true)]
            Single IN1)
        {
            // The exponential is computed in double precision and then narrowed. Inputs above
            // about 88.72 overflow REAL, e.g. exp(89) ≈ 4.49e38 exceeds 3.40e38 and becomes
            // +infinity. This variant reports nothing.
            return (Single) Math.Exp((Double) IN1);
        }

        public static unsafe bool __Process_ENO(
            out Single EXP,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("REAL", true)]
            Single IN1)
        {
            // EXP is always written, even when ENO is false.
            EXP = (Single) Math.Exp((Double) IN1);
            Single num1 = EXP;
            UInt32 num2 = *(UInt32*) &IN1;
            UInt32 num3 = *(UInt32*) &num1;
            // Both result and input are checked. An input of -infinity yields a finite 0, yet ENO
            // is still false because of the input test. Overflow to +infinity, e.g. from an input
            // of 89, also makes ENO false.
            return (num3 & 0x7FFFFFFF) != 0x7F800000 &&
                   num3 != 0xFFC00000 &&
                   (num2 & 0x7FFFFFFF) != 0x7F800000 &&
                   num2 != 0xFFC00000;
        }

        public static Double __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LREAL", true)]
            Double IN1)
        {
            // Math.Exp returns +infinity for inputs above about 709.78 and 0 for very negative
            // inputs.
            return Math.Exp(IN1);
        }

        public static unsafe bool __Process_ENO(
            out Double EXP,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LREAL", true)]
            Double IN1)
        {
            EXP = Math.Exp(IN1);
            Double num1 = EXP;
            UInt64 num2 = *(UInt64*) &IN1;
            UInt64 num3 = *(UInt64*) &num1;
            // The result is rejected when it is ±infinity or exactly 0xFFF8000000000000. The input
            // is rejected on the same patterns, e.g. exp(710) overflows to +infinity and gives ENO
            // false.
            return (num3 != 0x7FF0000000000000 &&
                    num3 != 0xFFF8000000000000 &&
                    num3 != 0xFFF0000000000000 &&
                    num2 != 0x7FF0000000000000 &&
                    num2 != 0xFFF8000000000000 &&
                    num2 != 0xFFF0000000000000);
        }
    }
}
