/*
 * Converts UDINT and UINT values to WORD (C# ushort). A UDINT keeps its low 16 bits and gets a
 * false flag above 65535. UINT already shares ushort, so it passes through with true.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to Word
    [FUNCTION("WORD", IsInline = true)]
    public static class UDINT_TO_WORD {
        public static ushort __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // 65536 gives 0, and 65537 gives 1.
            return (ushort)IN;
        }
        public static bool __Process_ENO(out ushort OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = (ushort)IN;
            // OUT still holds the wrapped value when this returns false.
            return IN <= UInt16.MaxValue;
        }
    }
    #endregion

    #region Unsigned16 to Word
    [FUNCTION("WORD", IsInline = true)]
    public static class UINT_TO_WORD {
        public static ushort __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            return IN;
        }
        public static bool __Process_ENO(out ushort OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion
}
