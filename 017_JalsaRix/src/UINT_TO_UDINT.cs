/*
 * Widens UINT to UDINT (C# uint) by implicit zero-extension; every input fits, so __Process_ENO
 * returns true.
 */
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned16 to Unsigned32
    [FUNCTION("UDINT", IsInline = true)]
    public static class UINT_TO_UDINT {
        public static uint __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            // 65535 stays 65535, with the upper 16 bits zero.
            return IN;
        }
        public static bool __Process_ENO(out uint OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion
}
