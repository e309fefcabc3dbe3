/*
 * Subtracts IN2 from IN1 for each numeric width. The plain overloads return the difference as it
 * wraps or rounds in that type. The ENO overloads write the same difference to SUB and also report
 * whether it fits the type. For integers they usually work the subtraction out in a wider type and
 * compare that exact result with the target range. The LINT overload tests the operands instead,
 * because no wider type exists. The REAL and LREAL overloads reject infinities and a specific NaN
 * pattern in either input or in the result. A by-value Any overload stands for the generic ANY_NUM
 * signature.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("ANY_NUM", IsInline = true)]
    public static class SUB
    {
        public static void __Process(ref System.Iec61131Lib.Any SUB, 
                                     [System.Iec61131Lib.VAR_INPUT("ANY_NUM", true)] [System.Iec61131Lib.NameVisible(false)] System.Iec61131Lib.Any IN1,
                                     [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("ANY_NUM", true)] System.Iec61131Lib.Any IN2)
        {
        }

        public static byte __Process([System.Iec61131Lib.VAR_INPUT("USINT", true)] [System.Iec61131Lib.NameVisible(false)] byte IN1, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("USINT", true)] byte IN2)
        {
            // C# promotes bytes to int, so the difference is exact until the cast wraps it; for
            // example 3 - 5 = -2 becomes 254.
            return (byte)(IN1 - IN2);
        }

        public static bool __Process_ENO(out byte SUB, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("USINT", true)] byte IN1, [System.Iec61131Lib.VAR_INPUT("USINT", true)] [System.Iec61131Lib.NameVisible(false)] byte IN2)
        {
            SUB = (byte)(IN1 - IN2);
            // USINT underflows exactly when IN2 exceeds IN1, so ENO is false precisely in the
            // cases where the cast wrapped.
            return IN1 >= IN2;
        }

        public static sbyte __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT", true)] sbyte IN1, [System.Iec61131Lib.VAR_INPUT("SINT", true)] [System.Iec61131Lib.NameVisible(false)] sbyte IN2)
        {
            return (sbyte)(IN1 - IN2);
        }

        public static bool __Process_ENO(out sbyte SUB, [System.Iec61131Lib.VAR_INPUT("SINT", true)] [System.Iec61131Lib.NameVisible(false)] sbyte IN1, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("SINT", true)] sbyte IN2)
        {
            // The int intermediate holds the exact difference of two sbytes, which ranges from
            // -255 to 255.
            int res = IN1 - IN2;
            SUB = (sbyte)res;
            // Example: -100 - 100 = -200, so SUB becomes 56 and ENO is false because -200 is below
            // -128.
            return !(res < -128 || res > 127);
        }

        public static ushort __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("UINT", true)] ushort IN1, [System.Iec61131Lib.VAR_INPUT("UINT", true)] [System.Iec61131Lib.NameVisible(false)] ushort IN2)
        {
            return (ushort)(IN1 - IN2);
        }

        public static bool __Process_ENO(out ushort SUB, [System.Iec61131Lib.VAR_INPUT("UINT", true)] [System.Iec61131Lib.NameVisible(false)] ushort IN1, [System.Iec61131Lib.VAR_INPUT("UINT", true)] [System.Iec61131Lib.NameVisible(false)] ushort IN2)
        {
            // Widening to int before subtracting keeps a negative difference visible; for example
            // 1 - 2 = -1 gives SUB 65535 and ENO false.
            int intres = IN1;
            intres -= IN2;
            SUB = (ushort)intres;
            return intres >= 0;
        }

        public static short __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("INT", true)] short IN1, [System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisible(false)] short IN2)
        {
            return (short)(IN1 - IN2);
        }

        public static bool __Process_ENO(out short SUB, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("INT", true)] short IN1, [System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisible(false)] short IN2)
        {
            // The shorts are subtracted in int, which always holds the exact result. Example:
            // -32768 - 32767 = -65535 truncates to SUB 1, and ENO is false.
            long res = IN1 - IN2;
            SUB = (short)res;
            return !(res > 32767 || res < -32768);
        }

        public static uint __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("UDINT", true)] uint IN1, [System.Iec61131Lib.VAR_INPUT("UDINT", true)] [System.Iec61131Lib.NameVisible(false)] uint IN2)
        {
            // The uint subtraction wraps modulo 2^32 in the default unchecked context.
            return IN1 - IN2;
        }

        public static bool __Process_ENO(out uint SUB, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("UDINT", true)] uint IN1, [System.Iec61131Lib.VAR_INPUT("UDINT", true)] [System.Iec61131Lib.NameVisible(false)] uint IN2)
        {
            // IN1 is cast to long before the subtraction, so the difference is exact; for example
            // 0 - 1 = -1 gives SUB 4294967295 and ENO false.
            long res = (long)IN1 - IN2;
            SUB = (uint)res;
            return res >= 0;
        }

        public static int __Process([System.Iec61131Lib.VAR_INPUT("DINT", true)] [System.Iec61131Lib.NameVisible(false)] int IN1, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("DINT", true)] int IN2)
        {
            return IN1 - IN2;
        }

        public static bool __Process_ENO(out int SUB, [System.Iec61131Lib.VAR_INPUT("DINT", true)] [System.Iec61131Lib.NameVisible(false)] int IN1, [System.Iec61131Lib.VAR_INPUT("DINT", true)] [System.Iec61131Lib.NameVisible(false)] int IN2)
        {
            // The long arithmetic cannot overflow for int operands. Example: -2147483648 - 1 =
            // -2147483649 wraps to SUB 2147483647, and ENO is false.
            long res = (long)IN1 - IN2;
            SUB = (int)res;
            return !(res > 2147483647 || res < -2147483648);
        }

        public static long __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("LINT", true)] long IN1, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("LINT", true)] long IN2)
        {
            return IN1 - IN2;
        }

        public static bool __Process_ENO(out long SUB, [System.Iec61131Lib.VAR_INPUT("LINT", true)] [System.Iec61131Lib.NameVisible(false)] long IN1, [System.Iec61131Lib.VAR_INPUT("LINT", true)] [System.Iec61131Lib.NameVisible(false)] long IN2)
        {
            // There is no wider integer type, so overflow is found from the operands instead of
            // from res.
            long res = IN1 - IN2;
            SUB = res;
            // When IN2 is positive, Int64.MinValue + IN2 cannot overflow, and IN1 below that bound
            // means the difference went below MinValue. The negative case mirrors this against
            // MaxValue. IN2 = 0 never overflows. Example: IN1 = Int64.MinValue, IN2 = 1 is
            // flagged, and SUB wraps to Int64.MaxValue.
            return !((IN2 > 0 && IN1 < Int64.MinValue + IN2) || IN2 < 0 && IN1 > Int64.MaxValue + IN2);
        }

        public static float __Process([System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisible(false)] float IN1, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("REAL", true)] float IN2)
        {
            // The cast keeps the result at single precision, the width that REAL callers expect.
            return (float)(IN1 - IN2);
        }

        public static unsafe bool __Process_ENO(out float SUB, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("REAL", true)] float IN1, [System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisible(false)] float IN2)
        {
            SUB = (float)(IN1 - IN2);
            float out_value = SUB;
            uint in1 = *((uint*)&IN1);
            uint in2 = *((uint*)&IN2);
            uint outN = *((uint*)&out_value);

            // Rejects ±infinity through the sign-masked comparison and the NaN pattern 0xffc00000,
            // in the result and in both inputs. Example: 3e38f - (-3e38f) overflows to +infinity,
            // so ENO is false.
            return ((outN & 0x7fffffff) != 0x7f800000 && outN != 0xffc00000 &&
                    (in1  & 0x7fffffff) != 0x7f800000 && in1 != 0xffc00000 && 
                    (in2  & 0x7fffffff) != 0x7f800000 && in2 != 0xffc00000);
        }

        public static double __Process([System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisible(false)] double IN1, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisible(false)] double IN2)
        {
            return (double)(IN1 - IN2);
        }

        public static unsafe bool __Process_ENO(out double SUB, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("LREAL", true)] double IN1, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisible(false)] double IN2)
        {
            SUB = (double)(IN1 - IN2);
            double out_value = SUB;
            ulong in1 = *((ulong*)&IN1);
            ulong in2 = *((ulong*)&IN2);
            ulong outN= *((ulong*)&out_value);

            // Checks the result and both inputs against the exact patterns for +infinity, for
            // -infinity and for the NaN 0xFFF8000000000000. Overflow to infinity, such as 1e308 -
            // (-1e308), therefore gives false.
            return (outN != 0x7FF0000000000000 && outN != 0xFFF0000000000000 && outN != 0xFFF8000000000000 &&
                    in1  != 0x7FF0000000000000 && in1  != 0xFFF0000000000000 && in1  != 0xFFF8000000000000 &&
                    in2  != 0x7FF0000000000000 && in2  != 0xFFF0000000000000 && in2  != 0xFFF8000000000000);

        }

    }
}
