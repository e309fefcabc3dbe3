/*
 * Implements IEC 61131-3 negation for BOOL, signed and unsigned integers, REAL and LREAL. Each
 * type has a __Process that returns the negated value and a __Process_ENO that returns an
 * enable-output flag with the result in an out parameter. Signed ENO variants clear ENO only for
 * the type's minimum value, which has no positive counterpart. Unsigned ENO variants always report
 * false while still returning the two's-complement wrap. Floating-point variants inspect raw IEEE
 * 754 bits of the input.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("ANY_NUM", IsInline=true)]
    public static class NEG
    {
        /// <summary>
        /// The generic Any overload never reads IN1 and never writes NEG.
        /// </summary>
        public static void __Process(ref System.Iec61131Lib.Any NEG, [System.Iec61131Lib.VAR_INPUT("ANY_NUM", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.Any IN1) {

            bool ENO = true;
            {
            }
        }

        /// <summary>
        /// For BOOL, negation is logical inversion.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.VAR_INPUT("BOOL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]bool IN1)
        {
            bool OUT = false;

            bool ENO = true;
            {
                OUT = !IN1;
            }
            return OUT;
        }

        public static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("BOOL", true)]bool IN1)
        {
            OUT = false;

            bool ENO = true;
            {
                OUT = !IN1;
            }
            return ENO;
        }
        
        /// <summary>
        /// The minus is applied after promotion to int and then narrowed, so 5 gives -5 and -128
        /// gives 128, which narrows back to -128.
        /// </summary>
        public static SByte __Process([System.Iec61131Lib.VAR_INPUT("SINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]SByte IN1)
        {
            SByte OUT = 0;

            bool ENO = true;
            {
                OUT = (sbyte)(-IN1);
            }
            return OUT;
        }

        public static bool __Process_ENO(out SByte OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("SINT", true)]SByte IN1)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (sbyte)(-IN1);
                // -128 is the only SINT with no positive counterpart, so only that input clears
                // ENO.
                ENO = IN1 != -128;
            }
            return ENO;
        }

        public static byte __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("USINT", true)]byte IN1)
        {
            byte OUT = 0;

            bool ENO = true;
            {
                // IN1 is promoted to int, negated and truncated to 8 bits. For example, 1 gives
                // -1, which becomes 255, and 0 stays 0.
                OUT = (byte)(-IN1);
            }
            return OUT;
        }

        public static bool __Process_ENO(out byte OUT, [System.Iec61131Lib.VAR_INPUT("USINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]byte IN1)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (byte)(-IN1);
                // USINT has no negative values, so ENO is false for every input, including 0.
                ENO = false;
            }
            return ENO;
        }
        
        public static Int16 __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("INT", true)]Int16 IN1)
        {
            Int16 OUT = 0;

            bool ENO = true;
            {
                // -32768 negates to 32768 in int, which narrows back to -32768.
                OUT = (short)(-IN1);
            }
            return OUT;
        }

        public static bool __Process_ENO(out Int16 OUT, [System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]Int16 IN1)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (short)(-IN1);
                ENO = IN1 != -32768;
            }
            return ENO;
        }

        public static UInt16 __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("UINT", true)]UInt16 IN1)
        {
            UInt16 OUT = 0;

            bool ENO = true;
            {
                // For example, 1 gives -1, which narrows to 65535.
                OUT = (ushort)(-IN1);
            }
            return OUT;
        }

        public static bool __Process_ENO(out UInt16 OUT, [System.Iec61131Lib.VAR_INPUT("UINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]UInt16 IN1)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (ushort)(-IN1);
                // Unsigned 16-bit negation always reports ENO false.
                ENO = false;
            }
            return ENO;
        }
        
        public static Int32 __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("DINT", true)]Int32 IN1)
        {
            Int32 OUT = 0;

            bool ENO = true;
            {
                // Int32.MinValue negates to itself in the default unchecked context.
                OUT = -IN1;
            }
            return OUT;
        }

        public static bool __Process_ENO(out Int32 OUT, [System.Iec61131Lib.VAR_INPUT("DINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]Int32 IN1)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = -IN1;
                // Only Int32.MinValue clears ENO.
                ENO = IN1 != -2147483648;
            }
            return ENO;
        }

        public static UInt32 __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("UDINT", true)]UInt32 IN1)
        {
            UInt32 OUT = 0;

            bool ENO = true;
            {
                // Unary minus on a uint yields a long, so the cast takes the low 32 bits. For
                // example, 1 gives 4294967295.
                OUT = (uint)(-IN1);
            }
            return OUT;
        }

        public static bool __Process_ENO(out UInt32 OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("UDINT", true)]UInt32 IN1)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (uint)(-IN1);
                // UDINT negation always reports ENO false.
                ENO = false;
            }
            return ENO;
        }
        
        public static Int64 __Process([System.Iec61131Lib.VAR_INPUT("LINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]Int64 IN1)
        {
            Int64 OUT = 0;

            bool ENO = true;
            {
                // Int64.MinValue negates to itself when unchecked.
                OUT = -IN1;
            }
            return OUT;
        }

        public static bool __Process_ENO(out Int64 OUT, [System.Iec61131Lib.VAR_INPUT("LINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]Int64 IN1)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = -IN1;
                ENO = IN1 != -9223372036854775808;
            }
            return ENO;
        }
        
        public static float __Process([System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN1)
        {
            float OUT = 0;

            bool ENO = true;
            {
                // Float negation only flips the sign bit, so infinities swap sign and NaN stays
                // NaN.
                OUT = (float)(-IN1);
            }
            return OUT;
        }

        public unsafe static bool __Process_ENO(out float OUT, [System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN1)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (float)(-IN1);
                // ENO is false when the input is ±infinity (sign masked, equal to 0x7F800000) or
                // is exactly the 0xFFC00000 NaN encoding.
                ENO = (!(((((*((uint*)&IN1))) & 0x7FFFFFFF) == 0x7F800000) || (*((uint*)&IN1)) == 0xFFC00000));
            }
            return ENO;
        }
        
        public static double __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("LREAL", true)]double IN1)
        {
            double OUT = 0;

            bool ENO = true;
            {
                OUT = (double)(-IN1);
            }
            return OUT;
        }

        public unsafe static bool __Process_ENO(out double OUT, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]double IN1)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (double)(-IN1);
                // The double input is matched bitwise against +infinity, -infinity and
                // 0xFFF8000000000000. Any match clears ENO.
                ENO = !((*((UInt64*)&IN1)) == 0x7ff0000000000000 || (*((UInt64*)&IN1)) == 0xfff0000000000000 || (*((UInt64*)&IN1)) == 0xfff8000000000000);
            }
            return ENO;
        }
        
    }
}
