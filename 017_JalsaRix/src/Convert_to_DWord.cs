/*
 * Converts UDINT, UINT and USINT values to DWORD (C# uint). Every source fits in 32 bits, so each
 * conversion is an exact widening or a pass-through, and each __Process_ENO copies the value to
 * OUT and returns true.
 */
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to DWord
    [FUNCTION("DWORD", IsInline = true)]
    public static class UDINT_TO_DWORD {
        public static uint __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // UDINT and DWORD share uint, so the value is returned unchanged.
            return IN;
        }
        public static bool __Process_ENO(out uint OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion

    #region Unsigned16 to DWord
    [FUNCTION("DWORD", IsInline = true)]
    public static class UINT_TO_DWORD {
        public static uint __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            // Zero-extends: 0xFFFF stays 65535, stored as 0x0000FFFF.
            return IN;
        }
        public static bool __Process_ENO(out uint OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion

    #region Unsigned8 to DWord
    [FUNCTION("DWORD", IsInline = true)]
    public static class USINT_TO_DWORD {
        public static uint __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN) {      
            // Zero-extends: 0xFF becomes 0x000000FF.
            return IN;
        }
        public static bool __Process_ENO(out uint OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN) {
            // OUT matches __Process, and no input can fail.
            OUT = IN;
            return true;
        }
    }
    #endregion
}
