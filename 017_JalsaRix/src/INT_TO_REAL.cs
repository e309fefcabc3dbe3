/*
 * Converts INT to REAL, which is exact for all 16-bit values. The ENO variant reinterprets its
 * UInt16 input as Int16 first, so 32768 gives -32768.0.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("REAL", IsInline = true)]
    public static class INT_TO_REAL {
        public static Single __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return IN;
        }
        public static bool __Process_ENO(out Single OUT, [VAR_INPUT("INT"), NameVisible(false)]UInt16 IN) {
            OUT = unchecked((Int16)IN);
            return true;
        }
    }
}
