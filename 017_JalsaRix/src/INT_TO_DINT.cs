/*
 * Widens INT to DINT by implicit sign extension, which keeps every value, so the ENO variant
 * returns true for every input.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("DINT", IsInline = true)]
    public static class INT_TO_DINT {
        public static Int32 __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return IN;
        }
        public static bool __Process_ENO(out Int32 OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = IN;
            return true;
        }
    }
}
