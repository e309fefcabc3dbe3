/*
 * Converts a 64-bit unsigned ULINT value into each of the other elementary types, with one static
 * class per target type and the same pair of methods in every class. __Process returns only the
 * converted value, and a narrowing C# cast keeps just the low-order bits. __Process_ENO writes
 * that same value to OUT and returns a flag that is false when the input lies outside what the
 * target holds exactly. No class keeps any state, so calls may come in any order. The BOOL and
 * LWORD targets report true for every input.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix {
    #region TUnsigned64 to Boolean
    [FUNCTION("BOOL", IsInline = true)]
    public static class ULINT_TO_BOOL {
        /// <summary>
        /// Only 0 gives false; any other value, such as 1 or 0x8000000000000000, gives true.
        /// </summary>
        public static bool __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return IN == 0 ? false : true;
        }
        /// <summary>
        /// OUT comes from __Process, so both entry points apply the same rule; every ULINT has a
        /// BOOL result, so the flag is always true.
        /// </summary>
        public static bool __Process_ENO(out bool OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = ULINT_TO_BOOL.__Process(IN);
            return true;
        }
    }
    #endregion

    #region TUnsigned64 to TUnsigned8
    [FUNCTION("USINT", IsInline = true)]
    public static class ULINT_TO_USINT {
        /// <summary>
        /// In the default unchecked context the cast keeps the low 8 bits: 300 (0x12C) gives 44
        /// (0x2C).
        /// </summary>
        public static byte __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return (byte)IN;
        }
        /// <summary>
        /// OUT receives the wrapped value even when the flag is false, so callers must check the
        /// flag before they trust OUT. For example, 255 passes, while 256 gives OUT 0 and false.
        /// </summary>
        public static bool __Process_ENO(out byte OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = (byte)IN;
            return IN > byte.MaxValue ? false : true;
        }
    }
    #endregion

    #region TUnsigned64 to Byte
    [FUNCTION("BYTE", IsInline = true)]
    public static class ULINT_TO_BYTE {
        /// <summary>
        /// BYTE and USINT both map to C# byte, so this is the same low-8-bit narrowing as
        /// ULINT_TO_USINT.
        /// </summary>
        public static byte __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return (byte)IN;
        }
        public static bool __Process_ENO(out byte OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = (byte)IN;
            return IN > byte.MaxValue ? false : true;
        }
    }
    #endregion

    #region TUnsigned64 to Int8
    [FUNCTION("SINT", IsInline = true)]
    public static class ULINT_TO_SINT {
        /// <summary>
        /// The low 8 bits are read as signed: 200 (0xC8) gives -56, and 255 gives -1.
        /// </summary>
        public static sbyte __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return (sbyte)IN;
        }
        /// <summary>
        /// sbyte.MaxValue is cast to ulong so the comparison stays unsigned; the bound is 127, so
        /// 128 already fails even though it fits an unsigned byte.
        /// </summary>
        public static bool __Process_ENO(out sbyte OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = (sbyte)IN;
            return IN > (ulong)sbyte.MaxValue ? false : true;
        }
    }
    #endregion

    #region TUnsigned64 to Unsigned16
    [FUNCTION("UINT", IsInline = true)]
    public static class ULINT_TO_UINT {
        /// <summary>
        /// Keeps the low 16 bits: 70000 gives 70000 - 65536 = 4464.
        /// </summary>
        public static ushort __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return (ushort)IN;
        }
        /// <summary>
        /// The flag is true only for 0 through 65535.
        /// </summary>
        public static bool __Process_ENO(out ushort OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = (ushort)IN;
            return IN > ushort.MaxValue ? false : true;
        }
    }
    #endregion

    #region TUnsigned64 to Word
    [FUNCTION("WORD", IsInline = true)]
    public static class ULINT_TO_WORD {
        public static ushort __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return (ushort)IN;
        }
        public static bool __Process_ENO(out ushort OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = (ushort)IN;
            return IN > ushort.MaxValue ? false : true;
        }
    }
    #endregion

    #region TUnsigned64 to Unsigned32
    [FUNCTION("UDINT", IsInline = true)]
    public static class ULINT_TO_UDINT {
        /// <summary>
        /// Keeps the low 32 bits: 4294967296 (2^32) gives 0, and 4294967297 gives 1.
        /// </summary>
        public static uint __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return (uint)IN;
        }
        public static bool __Process_ENO(out uint OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = (uint)IN;
            return IN > uint.MaxValue ? false : true;
        }
    }
    #endregion

    #region TUnsigned64 to Int32
    [FUNCTION("DINT", IsInline = true)]
    public static class ULINT_TO_DINT {
        /// <summary>
        /// The low 32 bits are read as signed: 2147483648 (0x80000000) gives int.MinValue,
        /// -2147483648.
        /// </summary>
        public static int __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return (int)IN;
        }
        /// <summary>
        /// int.MaxValue is promoted for an unsigned comparison, so the flag is false from
        /// 2147483648 up, which covers every input that would come out negative or wrapped.
        /// </summary>
        public static bool __Process_ENO(out int OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = (int)IN;
            return IN > int.MaxValue ? false : true;
        }
    }
    #endregion

    #region TUnsigned64 to DWord
    [FUNCTION("DWORD", IsInline = true)]
    public static class ULINT_TO_DWORD {
        public static uint __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return (uint)IN;
        }
        public static bool __Process_ENO(out uint OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = (uint)IN;
            return IN > uint.MaxValue ? false : true;
        }
    }
    #endregion

    #region TUnsigned64 to Float
    [FUNCTION("REAL", IsInline = true)]
    public static class ULINT_TO_REAL {
        /// <summary>
        /// The implicit ulong-to-float conversion rounds to the nearest float, which carries 24
        /// significant bits.
        /// </summary>
        public static float __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return IN;
        }
        /// <summary>
        /// Above 16777216 (2^24) a float cannot hold every integer; for example, 16777217 rounds to
        /// 16777216. The flag is therefore false there, while 16777216 itself is exact and passes.
        /// </summary>
        public static bool __Process_ENO(out float OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = IN;
            return (IN > 16777216) ? false : true;
        }
    }
    #endregion

    #region TUnsigned64 to Signed16
    [FUNCTION("INT", IsInline = true)]
    public static class ULINT_TO_INT {
        /// <summary>
        /// The low 16 bits are read as signed: 40000 gives 40000 - 65536 = -25536.
        /// </summary>
        public static short __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return (short)IN;
        }
        /// <summary>
        /// short.MaxValue is cast to ulong so the test stays unsigned; the flag is true for 0
        /// through 32767.
        /// </summary>
        public static bool __Process_ENO(out short OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = (short)IN;
            return IN > (ulong)short.MaxValue ? false : true;
        }
    }
    #endregion

    #region TUnsigned64 to Int64
    [FUNCTION("LINT", IsInline = true)]
    public static class ULINT_TO_LINT {
        /// <summary>
        /// The bit pattern is kept: 9223372036854775808 (2^63) gives long.MinValue.
        /// </summary>
        public static long __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return (long)IN;
        }
        /// <summary>
        /// long.MaxValue is converted to ulong for the comparison, so the flag is false from 2^63
        /// up.
        /// </summary>
        public static bool __Process_ENO(out long OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = (long)IN;
            return IN > long.MaxValue ? false : true;
        }
    }
    #endregion

    #region TUnsigned64 to LWord
    [FUNCTION("LWORD", IsInline = true)]
    public static class ULINT_TO_LWORD {
        /// <summary>
        /// LWORD and ULINT both map to ulong, so the value passes through unchanged.
        /// </summary>
        public static ulong __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return IN;
        }
        public static bool __Process_ENO(out ulong OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion

    #region TUnsigned64 to Float64
    [FUNCTION("LREAL", IsInline = true)]
    public static class ULINT_TO_LREAL {
        /// <summary>
        /// Implicit conversion to double, which holds integers exactly up to 2^53.
        /// </summary>
        public static double __Process([VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {      
            return IN;
        }
        public static bool __Process_ENO(out double OUT, [VAR_INPUT("ULINT"), NameVisible(false)] ulong IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion
}
