/*
 * Narrows UDINT to UINT (C# ushort) by keeping the low 16 bits. __Process_ENO writes the wrapped
 * value to OUT and returns false above 65535.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to Unsigned16
    [FUNCTION("UINT", IsInline = true)]
    public static class UDINT_TO_UINT {
        public static ushort __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // 70000 gives 4464 (70000 - 65536).
            return (ushort)IN;
        }
        public static bool __Process_ENO(out ushort OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = (ushort)IN;
            // The flag is true for 0 through 65535; 65536 gives OUT 0 and false.
            return IN <= UInt16.MaxValue;
        }
    }
    #endregion
}
