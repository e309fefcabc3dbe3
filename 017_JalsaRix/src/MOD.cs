/*
 * Computes the integer remainder of IN1 divided by IN2 for SINT, USINT, INT, UINT, DINT, UDINT and
 * LINT, plus an ANY_INT signature with an empty body. Each width has a plain overload that returns
 * IN1 % IN2 directly, and an _ENO overload that writes the remainder to an out parameter and
 * returns a success flag. The remainder uses C# truncated division, so it takes the sign of IN1:
 * -7 MOD 3 is -1 and 7 MOD -3 is 1. Operands narrower than int are promoted to int, and DINT/UDINT
 * to long, before the result is cast back.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("ANY_INT", IsInline=true)]
    public static class MOD
    {
        /// <summary>
        /// ANY_INT signature only: the body is empty, so it computes nothing and leaves MOD as the
        /// caller passed it.
        /// </summary>
        public static void __Process(
            ref Any MOD,
            [NameVisible(false)]
            [VAR_INPUT("ANY_INT", true)] 
            ref Any IN1,
        	[VAR_INPUT("ANY_INT", true)]
            [NameVisible(false)]
            ref Any IN2
            )
        {
        }

        public static sbyte __Process(
            [VAR_INPUT("SINT", true)] 
            [NameVisible(false)]
            sbyte IN1,
            [VAR_INPUT("SINT", true)] 
            [NameVisible(false)]
            sbyte IN2
            )
        {
            // Both sbyte operands are promoted to int, so -128 MOD -1 yields 0 without overflow; a
            // zero IN2 throws DivideByZeroException because nothing checks it first.
            var res = IN1 % IN2;
            return (sbyte)res;
        }
        public static bool __Process_ENO(
            out sbyte MOD,
            [NameVisible(false)] 
            [VAR_INPUT("SINT", true)]
            sbyte IN1,
            [VAR_INPUT("SINT", true)] 
            [NameVisible(false)]
            sbyte IN2
            )
        {
            // The zero check must come before the %, which would otherwise throw; on zero the
            // function reports failure and passes IN1 through, e.g. 5 MOD 0 gives MOD = 5 and
            // false.
            if (IN2 == 0)
            {
                MOD = IN1;
                return false;
            }

            var res = IN1 % IN2;
            MOD = (sbyte)res;
            return true;
        }

        public static byte __Process(
            [VAR_INPUT("USINT", true)] 
            [NameVisible(false)]
            byte IN1,
            [NameVisible(false)] 
            [VAR_INPUT("USINT", true)] 
            byte IN2
            )
        {
            // Unsigned operands cannot be negative, so the remainder lies between 0 and IN2 - 1,
            // e.g. 200 MOD 7 = 4; IN2 = 0 throws here.
            var res = IN1 % IN2;
            return (byte)res;
        }
        public static bool __Process_ENO(
            out byte MOD,
            [VAR_INPUT("USINT", true)] 
            [NameVisible(false)]
            byte IN1,
            [NameVisible(false)] 
            [VAR_INPUT("USINT", true)] 
            byte IN2
            )
        {
            // Same zero guard as the SINT form: returns false with IN1 copied to MOD instead of
            // letting % throw.
            if (IN2 == 0)
            {
                MOD = IN1;
                return false;
            }

            var res = IN1 % IN2;
            MOD = (byte)res;
            return true;
        }

        public static short __Process(
            [VAR_INPUT("INT", true)] 
            [NameVisible(false)]
            short IN1,
            [NameVisible(false)] 
            [VAR_INPUT("INT", true)] 
            short IN2
            )
        {
            // Computed in int after promotion, so -32768 MOD -1 gives 0; the cast back to short
            // loses nothing because the remainder's magnitude is below IN2's.
            var res = IN1 % IN2;
            return (short)res;
        }
        public static bool __Process_ENO(
            out short MOD,
            [VAR_INPUT("INT", true)] 
            [NameVisible(false)]
            short IN1,
            [VAR_INPUT("INT", true)] 
            [NameVisible(false)]
            short IN2
            )
        {
            if (IN2 == 0)
            {
                MOD = IN1;
                return false;
            }

            var res = IN1 % IN2;
            MOD = (short)res;
            return true;
        }

        public static ushort __Process(
            [NameVisible(false)] 
            [VAR_INPUT("UINT", true)] 
            ushort IN1,
            [NameVisible(false)] 
            [VAR_INPUT("UINT", true)] 
            ushort IN2
            )
        {
            var res = IN1 % IN2;
            return (ushort)res;
        }
        public static bool __Process_ENO(
            out ushort MOD,
            [VAR_INPUT("UINT", true)] 
            [NameVisible(false)]
            ushort IN1,
            [VAR_INPUT("UINT", true)] 
            [NameVisible(false)]
            ushort IN2
            )
        {
            if (IN2 == 0)
            {
                MOD = IN1;
                return false;
            }

            var res = IN1 % IN2;
            MOD = (ushort)res;
            return true;
        }

        /// <summary>
        /// DINT goes through long, so Int32.MinValue MOD -1 gives 0; the plain form needs IN2
        /// nonzero to avoid a division exception.
        /// </summary>
        public static int __Process(
            [VAR_INPUT("DINT", true)]
            [NameVisible(false)] 
            int IN1,
            [NameVisible(false)] 
            [VAR_INPUT("DINT", true)] 
            int IN2
            )
        {
            var res = IN1 % ((long)IN2);
            return (int)res;
        }
        public static bool __Process_ENO(
            out int MOD,
            [NameVisible(false)] 
            [VAR_INPUT("DINT", true)]
            int IN1,
            [NameVisible(false)] 
            [VAR_INPUT("DINT", true)] 
            int IN2
            )
        {
            if (IN2 == 0)
            {
                MOD = IN1;
                return false;
            }

            // IN2 is known nonzero here, so the long remainder always fits back into int, e.g.
            // -2147483648 MOD 10 gives -8.
            var res = IN1 % ((long)IN2);
            MOD = (int)res;
            return true;
        }

        public static uint __Process(
            [VAR_INPUT("UDINT", true)]
            [NameVisible(false)] 
            uint IN1,
            [NameVisible(false)] 
            [VAR_INPUT("UDINT", true)] 
            uint IN2
            )
        {
            // The uint operand and long divisor are both widened to long, giving the same value as
            // a uint remainder: 4294967295 MOD 10 = 5.
            var res = IN1 % ((long)IN2);
            return (uint)res;
        }
        public static bool __Process_ENO(
            out uint MOD,
            [VAR_INPUT("UDINT", true)] 
            [NameVisible(false)]
            uint IN1,
            [VAR_INPUT("UDINT", true)] 
            [NameVisible(false)]
            uint IN2
            )
        {
            if (IN2 == 0)
            {
                MOD = IN1;
                return false;
            }

            var res = IN1 % ((long)IN2);
            MOD = (uint)res;
            return true;
        }

        public static long __Process(
            [VAR_INPUT("LINT", true)]
            [NameVisible(false)] 
            long IN1,
            [NameVisible(false)] 
            [VAR_INPUT("LINT", true)] 
            long IN2
            )
        {
            // LINT takes the remainder directly in long, with no wider type to promote to; a zero
            // IN2 throws.
            var res = IN1 % IN2;
            return res;
        }
        public static bool __Process_ENO(
            out long MOD,
            [NameVisible(false)] 
            [VAR_INPUT("LINT", true)]
            long IN1,
            [NameVisible(false)] 
            [VAR_INPUT("LINT", true)] 
            long IN2
            )
        {
            // Zero-divisor guard for LINT, matching the narrower widths: MOD = IN1 and false.
            if (IN2 == 0)
            {
                MOD = IN1;
                return false;
            }

            var res = IN1 % IN2;
            MOD = res;
            return true;
        }
    }
}
