/*
 * Reinterprets the LINT's 64 bits as LWORD, so -1 becomes 0xFFFFFFFFFFFFFFFF. The ENO variant
 * returns true for every input.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("LWORD", IsInline = true)]
    public static class LINT_TO_LWORD {
        public static UInt64 __Process([VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            return (UInt64)IN;
        }
        public static bool __Process_ENO(out UInt64 OUT, [VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            OUT = (UInt64)IN;
            return true;
        }
    }
}
