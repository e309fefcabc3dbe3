/*
 * Widens UDINT and UINT values to ULINT (C# ulong) by implicit zero-extension. The conversion
 * never loses a value, so each __Process_ENO copies the value to OUT and returns true.
 */
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to Unsigned64
    [FUNCTION("ULINT", IsInline = true)]
    public static class UDINT_TO_ULINT {
        public static ulong __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            // 4294967295 stays 4294967295, with the upper 32 bits zero.
            return IN;
        }
        public static bool __Process_ENO(out ulong OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion

    #region Unsigned16 to Unsigned64
    [FUNCTION("ULINT", IsInline = true)]
    public static class UINT_TO_ULINT {
        public static ulong __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            // 65535 stays 65535.
            return IN;
        }
        public static bool __Process_ENO(out ulong OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion
}
