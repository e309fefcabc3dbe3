/*
 * Zero-extends UDINT, UINT and USINT values to LWORD (C# ulong). The conversions are implicit and
 * lossless, so each __Process_ENO copies the value to OUT and returns true.
 */
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to LWord
    [FUNCTION("LWORD", IsInline = true)]
    public static class UDINT_TO_LWORD {
        public static ulong __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // 0xFFFFFFFF becomes 0x00000000FFFFFFFF.
            return IN;
        }
        public static bool __Process_ENO(out ulong OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion

    #region Unsigned16 to LWord
    [FUNCTION("LWORD", IsInline = true)]
    public static class UINT_TO_LWORD {
        public static ulong __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            // Zero-extends: 0xFFFF becomes 0x000000000000FFFF.
            return IN;
        }
        public static bool __Process_ENO(out ulong OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion

    #region USINT to LWORD
    [FUNCTION("LWORD", IsInline = true)]
    public static class USINT_TO_LWORD {
        public static ulong __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN) {      
            // Upper 56 bits are zero: 0xFF stays 255.
            return IN;
        }
        public static bool __Process_ENO(out ulong OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion
}
