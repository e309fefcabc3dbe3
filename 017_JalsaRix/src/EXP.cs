/*
 * Computes e raised to the input for REAL and LREAL, in both cases through Math.Exp in double
 * precision. The REAL overloads round that double result back to single. The __Process_ENO
 * variants write the value to their out parameter, then reinterpret the raw bits of input and
 * result. They return false when either is an infinity or a specific NaN bit pattern.
 */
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
            // The float widens exactly to double, and the cast back rounds the result, so values
            // past the single range overflow only here. IN1 = 89 gives about 4.5e38, which becomes
            // +infinity.
            return (Single) Math.Exp((Double) IN1);
        }

        public static unsafe bool __Process_ENO(
            out Single EXP,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("REAL", true)]
            Single IN1)
        {
            EXP = (Single) Math.Exp((Double) IN1);
            // The result is copied to a local because taking the address of an out parameter with
            // & is not allowed without pinning.
            Single result = EXP;
            UInt32 inputBits = *(UInt32*) &IN1;
            UInt32 resultBits = *(UInt32*) &result;
            // The first two tests catch overflow, so IN1 = 100 yields +infinity and false.
            // Underflow is not flagged: IN1 = -200 rounds to 0 and returns true.
            return (resultBits & 0x7FFFFFFF) != 0x7F800000 &&
                   resultBits != 0xFFC00000 &&
                   (inputBits & 0x7FFFFFFF) != 0x7F800000 &&
                   inputBits != 0xFFC00000;
        }

        public static Double __Process(
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LREAL", true)]
            Double IN1)
        {
            // Double overflow occurs above about 709.78, where Math.Exp returns +infinity.
            return Math.Exp(IN1);
        }

        public static unsafe bool __Process_ENO(
            out Double EXP,
            [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("LREAL", true)]
            Double IN1)
        {
            EXP = Math.Exp(IN1);
            Double result = EXP;
            UInt64 inputBits = *(UInt64*) &IN1;
            UInt64 resultBits = *(UInt64*) &result;
            // IN1 = 1000 fails through the result test, because the result is +infinity. IN1 =
            // -infinity fails through the input test, even though its result is 0.
            return (resultBits != 0x7FF0000000000000 &&
                    resultBits != 0xFFF8000000000000 &&
                    resultBits != 0xFFF0000000000000 &&
                    inputBits != 0x7FF0000000000000 &&
                    inputBits != 0xFFF8000000000000 &&
                    inputBits != 0xFFF0000000000000);
        }
    }
}
