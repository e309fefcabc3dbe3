/*
 * Casts INT to DWORD with sign extension, so -1 becomes 0xFFFFFFFF. The ENO variant returns true
 * for every input.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("DWORD", IsInline = true)]
    public static class INT_TO_DWORD {
        public static UInt32 __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return (UInt32)IN;
        }
        public static bool __Process_ENO(out UInt32 OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = (UInt32)IN;
            return true;
        }
    }
}
