/*
 * Widens UDINT, UINT and USINT values to LINT (C# long). Every source value fits in long, so each
 * __Process returns the input with its value unchanged and each __Process_ENO copies that value to
 * OUT.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to LInt
    [FUNCTION("LINT", IsInline = true)]
    public static class UDINT_TO_LINT {
        public static long __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // Implicit widening with no sign change: 4294967295 stays 4294967295.
            return IN;
        }
        public static bool __Process_ENO(out long OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = IN;
            return IN > Int64.MaxValue ? false : true;
        }
    }
    #endregion

    #region Unsigned16 to LInt
    [FUNCTION("LINT", IsInline = true)]
    public static class UINT_TO_LINT {
        public static long __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            // Zero-extends, so 65535 stays positive.
            return IN;
        }
        public static bool __Process_ENO(out long OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = IN;
            return IN > Int64.MaxValue ? false : true;
        }
    }
    #endregion

    #region Unsigned8 to LInt
    [FUNCTION("LINT", IsInline = true)]
    public static class USINT_TO_LINT {
        public static long __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN) {      
            // Every byte value from 0 to 255 fits in long.
            return IN;
        }
        public static bool __Process_ENO(out long OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion
}
