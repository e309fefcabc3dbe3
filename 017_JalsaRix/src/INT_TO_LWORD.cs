/*
 * Casts INT to LWORD with sign extension, so -1 becomes 0xFFFFFFFFFFFFFFFF. The ENO variant
 * returns true for every input.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("LWORD", IsInline = true)]
    public static class INT_TO_LWORD {
        public static UInt64 __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return (UInt64)IN;
        }
        public static bool __Process_ENO(out UInt64 OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = (UInt64)IN;
            return true;
        }
    }
}
