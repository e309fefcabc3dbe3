/*
 * Casts INT to ULINT by sign extension, so -1 becomes 18446744073709551615. The ENO variant
 * reports success only when IN is zero or positive.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("ULINT", IsInline = true)]
    public static class INT_TO_ULINT {
        public static UInt64 __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return (UInt64)IN;
        }
        public static bool __Process_ENO(out UInt64 OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = (UInt64)IN;
            return (IN >= 0);
        }
    }
}
