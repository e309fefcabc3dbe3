/*
 * Implements the greater-than function GT as static __Process overloads, one per elementary type,
 * each paired with a __Process_ENO twin that writes the comparison to OUT and returns a status
 * flag. The ANY_ELEMENTARY overload gives the type check a signature that accepts any elementary
 * pair, and the typed overloads do the comparing. The bool and integer twins return true
 * unconditionally. The REAL and LREAL twins return false when either input holds an infinity or
 * one particular NaN bit pattern.
 */
using System;
using System.Iec61131Lib;
using System.Runtime.CompilerServices;
#pragma warning disable CS0660, CS0661, 0600
namespace JalsaRix {
    /// <summary>
    /// >		Greater than.The output is TRUE if the value of input IN1 is greater than the value of input IN2.
    /// Overload:
    /// - BOOL
    /// - SINT
    /// - INT
    /// - DINT
    /// - LINT
    /// - USINT
    /// - UINT
    /// - UDINT
    /// - REAL
    /// - LREAL
    /// Important: The used input IN1 declares functions overloading. See also: CHAPTER II-3 Basic Principles
    /// </summary>
    [FUNCTION("BOOL",IsInline=true), Extensible(false)]
    public static class GT {
        /// <summary>
        /// Takes both operands by ref as Any and returns false unconditionally, so a call bound to
        /// this overload yields FALSE whatever the values are.
        /// </summary>
        public unsafe static bool __Process([VAR_INPUT("ANY_ELEMENTARY", true), NameVisible(false)]ref Any IN1, [VAR_INPUT("ANY_ELEMENTARY", true), NameVisible(false)]ref Any IN2) {
            return false; // only for type check in glue compilation
        }
        /// <summary>
        /// C# defines no relational operators on bool, so each operand's storage byte is read
        /// through a pointer and the bytes are compared. With FALSE stored as 0 and TRUE as 1, only
        /// IN1 TRUE with IN2 FALSE gives TRUE.
        /// </summary>
        public static unsafe bool __Process([VAR_INPUT("BOOL", true), NameVisible(false)]bool IN1, [VAR_INPUT("BOOl", true), NameVisible(false)]bool IN2) { return (*(Byte*)&IN1 > *(Byte*)&IN2 ? true : false); }
        /// <summary>
        /// Uses the same byte comparison, and the status is constant true.
        /// </summary>
        public static unsafe bool __Process_ENO(out Boolean OUT, [VAR_INPUT("BOOL", true), NameVisible(false)]bool IN1, [VAR_INPUT("BOOL", true), NameVisible(false)]bool IN2) { OUT = (*(Byte*)&IN1 > *(Byte*)&IN2 ? true : false); return true; }
        /// <summary>
        /// The integer overloads use the native operator, so SINT -1 &gt; 0 is FALSE while USINT
        /// 255 &gt; 0 is TRUE. Each _ENO twin returns true for every input.
        /// </summary>
        public static Boolean __Process([VAR_INPUT("SINT", true), NameVisible(false)]SByte IN1, [VAR_INPUT("SINT", true), NameVisible(false)]SByte IN2) { return ((IN1 > IN2)); }
        public static bool __Process_ENO(out Boolean OUT, [VAR_INPUT("SINT", true), NameVisible(false)]SByte IN1, [VAR_INPUT("SINT", true), NameVisible(false)]SByte IN2) { OUT = ((IN1 > IN2)); return true; }
        public static Boolean __Process([VAR_INPUT("USINT", true), NameVisible(false)]Byte IN1, [VAR_INPUT("USINT", true), NameVisible(false)]Byte IN2) { return ((IN1 > IN2)); }
        public static bool __Process_ENO(out Boolean OUT, [VAR_INPUT("USINT", true), NameVisible(false)]Byte IN1, [VAR_INPUT("USINT", true), NameVisible(false)]Byte IN2) { OUT = ((IN1 > IN2)); return true; }
        public static Boolean __Process([VAR_INPUT("INT", true), NameVisible(false)]Int16 IN1, [VAR_INPUT("INT", true), NameVisible(false)]Int16 IN2) { return ((IN1 > IN2)); }
        public static bool __Process_ENO(out Boolean OUT, [VAR_INPUT("INT", true), NameVisible(false)]Int16 IN1, [VAR_INPUT("INT", true), NameVisible(false)]Int16 IN2) { OUT = ((IN1 > IN2)); return true; }

        public static Boolean __Process([VAR_INPUT("UINT", true), NameVisible(false)]UInt16 IN1, [VAR_INPUT("UINT", true), NameVisible(false)]UInt16 IN2) { return ((IN1 > IN2)); }
        public static bool __Process_ENO(out Boolean OUT, [VAR_INPUT("UINT", true), NameVisible(false)]UInt16 IN1, [VAR_INPUT("UINT", true), NameVisible(false)]UInt16 IN2) { OUT = ((IN1 > IN2)); return true; }

        public static Boolean __Process([VAR_INPUT("DINT", true), NameVisible(false)]Int32 IN1, [VAR_INPUT("DINT", true), NameVisible(false)]Int32 IN2) { return ((IN1 > IN2)); }
        public static bool __Process_ENO(out Boolean OUT, [VAR_INPUT("DINT", true), NameVisible(false)]Int32 IN1, [VAR_INPUT("DINT", true), NameVisible(false)]Int32 IN2) { OUT = ((IN1 > IN2)); return true; }

        public static Boolean __Process([VAR_INPUT("UDINT", true), NameVisible(false)]UInt32 IN1, [VAR_INPUT("UDINT", true), NameVisible(false)]UInt32 IN2) { return ((IN1 > IN2)); }
        public static bool __Process_ENO(out Boolean OUT, [VAR_INPUT("UDINT", true), NameVisible(false)]UInt32 IN1, [VAR_INPUT("UDINT", true), NameVisible(false)]UInt32 IN2) { OUT = ((IN1 > IN2)); return true; }

        public static Boolean __Process([VAR_INPUT("LINT", true), NameVisible(false)]Int64 IN1, [VAR_INPUT("LINT", true), NameVisible(false)]Int64 IN2) { return ((IN1 > IN2)); }
        public static bool __Process_ENO(out Boolean OUT, [VAR_INPUT("LINT", true), NameVisible(false)]Int64 IN1, [VAR_INPUT("LINT", true), NameVisible(false)]Int64 IN2) { OUT = ((IN1 > IN2)); return true; }

        public static Boolean __Process([VAR_INPUT("REAL", true), NameVisible(false)]Single IN1, [VAR_INPUT("REAL", true), NameVisible(false)]Single IN2) { return ((IN1 > IN2)); }
        /// <summary>
        /// OUT is assigned before the bit checks, so it holds IN1 &gt; IN2 even when the status
        /// comes back false.
        /// </summary>
        public static unsafe bool __Process_ENO(out Boolean OUT, [VAR_INPUT("REAL", true), NameVisible(false)]Single IN1, [VAR_INPUT("REAL", true), NameVisible(false)]Single IN2) { OUT = ((IN1 > IN2)); 
            // Reads the float's 32 bits as a uint without numeric conversion, so IEEE 754
            // encodings can be matched directly.
            uint n = *(uint*)(&IN1);
            uint n2 = *(uint*)(&IN2);
            // Masking with 0x7FFFFFFF drops the sign bit, so one compare matches both +infinity
            // (0x7F800000) and -infinity (0xFF800000). 0xFFC00000, the sign-set quiet NaN, is
            // compared as a whole word, so only that exact NaN encoding clears the status.
            // Example: IN1 = float.PositiveInfinity gives n = 0x7F800000 and status false, while
            // OUT is still TRUE for any finite IN2.
            return ((n & 0x7FFFFFFF) != 0x7F800000) && n != 0xFFC00000 && ((n2 & 0x7FFFFFFF) != 0x7F800000) && n2 != 0xFFC00000; 
        }
        public static Boolean __Process([VAR_INPUT("LREAL", true), NameVisible(false)]Double IN1, [VAR_INPUT("LREAL", true), NameVisible(false)]Double IN2) { return ((IN1 > IN2)); }
        /// <summary>
        /// As in the REAL twin, OUT is set before the checks and keeps the comparison result
        /// regardless of the status.
        /// </summary>
        public static unsafe bool __Process_ENO(out Boolean OUT, [VAR_INPUT("LREAL", true), NameVisible(false)]Double IN1, [VAR_INPUT("LREAL", true), NameVisible(false)]Double IN2) { OUT = ((IN1 > IN2));
            // Reinterprets the double's 64 bits as a long, then casts to ulong so the unsigned hex
            // literals compare bit for bit.
            ulong l = (ulong)*(long*)(&IN1);
            ulong l2 = (ulong)*(long*)(&IN2);
            // There is no mask here, so each infinity is listed by sign: 0x7FF0000000000000 is
            // +infinity and 0xFFF0000000000000 is -infinity. 0xFFF8000000000000 is the sign-set
            // quiet NaN and is the only NaN encoding tested. Example: IN2 =
            // double.NegativeInfinity makes l2 equal 0xFFF0000000000000, so the status is false.
            return (l != 0x7ff0000000000000UL) && (l != 0xFFF8000000000000UL) && (l != 0xFFF0000000000000UL) && (l2 != 0x7ff0000000000000UL) && (l2 != 0xFFF8000000000000UL) && (l2 != 0xFFF0000000000000UL);
        }
    }
}
#pragma warning restore 0600
