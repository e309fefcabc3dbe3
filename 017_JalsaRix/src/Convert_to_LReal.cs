/*
 * Converts UDINT, UINT and USINT values to LREAL (C# double). A double holds every integer up to
 * 2^53 exactly, so all these inputs convert without rounding, and each __Process_ENO returns true.
 */
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to LReal
    [FUNCTION("LREAL", IsInline = true)]
    public static class UDINT_TO_LREAL {
        public static double __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // 4294967295 becomes 4294967295.0 exactly.
            return IN;
        }
        public static bool __Process_ENO(out double OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion

    #region Unsigned16 to LReal
    [FUNCTION("LREAL", IsInline = true)]
    public static class UINT_TO_LREAL {
        public static double __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            // Any ushort up to 65535 converts exactly.
            return IN;
        }
        public static bool __Process_ENO(out double OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion

    #region Unsigned8 to LReal
    [FUNCTION("LREAL", IsInline = true)]
    public static class USINT_TO_LREAL {
        public static double __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN) {      
            return IN;
        }
        public static bool __Process_ENO(out double OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN) {
            // OUT matches __Process; no byte input can fail.
            OUT = IN;
            return true;
        }
    }
    #endregion
}
