/*
 * Casts INT to UDINT with sign extension, so -2 becomes 4294967294. The ENO variant reports
 * success only when IN is zero or positive.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("UDINT", IsInline = true)]
    public static class INT_TO_UDINT {
        public static UInt32 __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return (UInt32)IN;
        }
        public static bool __Process_ENO(out UInt32 OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = (UInt32)IN;
            return (IN >= 0);
        }
    }
}
