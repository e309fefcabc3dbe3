/*
 * Implements the IEC 61131-3 inequality test for two operands of the same elementary type. There
 * is one overload pair per type: __Process returns the comparison, and __Process_ENO returns an
 * enable-output flag with the comparison in an out parameter. Integer and BOOL variants always
 * report ENO true. The REAL and LREAL ENO variants inspect the raw IEEE 754 bits of both inputs
 * and clear ENO for infinities and certain NaN encodings. The comparison result is still produced
 * in those cases.
 */
using System;

namespace JalsaRix {
    /// <summary>
    /// The function result type is BOOL for every overload, whatever the input type.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("BOOL", IsInline=true)]
    public static class NE
    {
        /// <summary>
        /// The generic Any overload never reads its inputs and always returns false.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.VAR_INPUT("ANY_ELEMENTARY", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.Any IN1, [System.Iec61131Lib.VAR_INPUT("ANY_ELEMENTARY", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.Any IN2) {
            bool OUT = false;

            bool ENO = true;
            {
            }
            return OUT;
        }

        /// <summary>
        /// For BOOL, inequality is exclusive OR. For example, true and false give true, and two
        /// equal values give false.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.VAR_INPUT("BOOL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]bool IN1, [System.Iec61131Lib.VAR_INPUT("BOOl", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]bool IN2)
        {
            bool OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return OUT;
        }

        /// <summary>
        /// Comparing two booleans cannot fail, so ENO stays true.
        /// </summary>
        public static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("BOOL", true)]bool IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("BOOL", true)]bool IN2)
        {
            OUT = false;
            

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return ENO;
        }
        
        /// <summary>
        /// Signed 8-bit operands are compared by value after promotion to int, so -1 and 255 cannot
        /// be confused.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.VAR_INPUT("SINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]SByte IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("SINT", true)] SByte IN2)
        {
            bool OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return OUT;
        }

        /// <summary>
        /// The SINT comparison has no failure case, and ENO is always true.
        /// </summary>
        public static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("SINT", true)]SByte IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("SINT", true)] SByte IN2)
        {
            OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return ENO;
        }

        /// <summary>
        /// USINT values are compared directly, and any two different bytes give true.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("USINT", true)]byte IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("USINT", true)] byte IN2)
        {
            bool OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return OUT;
        }

        public static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("USINT", true)]byte IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("USINT", true)] byte IN2)
        {
            OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return ENO;
        }

        /// <summary>
        /// INT operands compare as 16-bit signed values.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]Int16 IN1, [System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] Int16 IN2)
        {
            bool OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return OUT;
        }

        public static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("INT", true)]Int16 IN1, [System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] Int16 IN2)
        {
            OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return ENO;
        }

        /// <summary>
        /// UINT operands compare as 16-bit unsigned values, so 65535 and 0 differ.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.VAR_INPUT("UINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]UInt16 IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("UINT", true)] UInt16 IN2)
        {
            bool OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return OUT;
        }

        public static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("UINT", true)]UInt16 IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("UINT", true)] UInt16 IN2)
        {
            OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return ENO;
        }
        /// <summary>
        /// DINT overloads compare 32-bit signed integers exactly.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("DINT", true)]Int32 IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("DINT", true)] Int32 IN2)
        {
            bool OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return OUT;
        }

        public static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("DINT", true)]Int32 IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("DINT", true)] Int32 IN2)
        {
            OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return ENO;
        }

        /// <summary>
        /// UDINT overloads compare 32-bit unsigned integers exactly.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.VAR_INPUT("UDINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]UInt32 IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("UDINT", true)] UInt32 IN2)
        {
            bool OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return OUT;
        }

        public static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("UDINT", true)]UInt32 IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("UDINT", true)] UInt32 IN2)
        {
            OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return ENO;
        }

        /// <summary>
        /// LINT overloads compare 64-bit signed integers exactly. Like every integer variant, their
        /// ENO form always reports true.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.VAR_INPUT("LINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]Int64 IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("LINT", true)] Int64 IN2)
        {
            bool OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return OUT;
        }

        public static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("LINT", true)]Int64 IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("LINT", true)] Int64 IN2)
        {
            OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return ENO;
        }

        /// <summary>
        /// For floats, != is true whenever either side is NaN, even NaN against itself. Positive
        /// and negative zero compare equal, so 0.0f and -0.0f give false.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN1, [System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] float IN2)
        {
            bool OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return OUT;
        }
        public unsafe static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("REAL", true)] float IN1, [System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] float IN2) {
            OUT = false;

            bool ENO = true;
            {
                // OUT is set before the validity check, so callers get the comparison even when
                // ENO is false.
                OUT = IN1 != IN2;
                // Each input's 32-bit image is tested. Masking off the sign bit and comparing with
                // 0x7F800000 catches both infinities, and 0xFFC00000 is a negative quiet NaN
                // encoding. If either input matches, ENO is false.
                ENO = !((((*((uint*)&IN1)) & 0x7FFFFFFF) == 0x7F800000 || (*((uint*)&IN1)) == 0xFFC00000) || (((*((uint*)&IN2)) & 0x7FFFFFFF) == 0x7F800000 || (*((uint*)&IN2)) == 0xFFC00000));
            }
            return ENO;
        }

        /// <summary>
        /// Same semantics as REAL, but with 64-bit doubles.
        /// </summary>
        public static bool __Process([System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)]double IN1, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] double IN2)
        {
            bool OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
            }
            return OUT;
        }

        public unsafe static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("LREAL", true)]double IN1, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] double IN2) {
            OUT = false;

            bool ENO = true;
            {
                OUT = IN1 != IN2;
                // Each double is reinterpreted as 64 bits and matched against +infinity, -infinity
                // and the NaN pattern 0xFFF8000000000000. Any match on either input clears ENO.
                ENO = !((*((UInt64*)(&IN1))) == 0x7ff0000000000000 || (*((UInt64*)(&IN1))) == 0xfff0000000000000 || (*((UInt64*)(&IN1))) == 0xfff8000000000000 || (*((UInt64*)(&IN2))) == 0x7ff0000000000000 || (*((UInt64*)(&IN2))) == 0xfff0000000000000 || (*((UInt64*)(&IN2))) == 0xfff8000000000000);
            }
            return ENO;
        }
    }
}
