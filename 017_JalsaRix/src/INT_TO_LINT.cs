/*
 * Widens INT to LINT by implicit sign extension. No value is lost, so the ENO variant returns true
 * for every input.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("LINT", IsInline = true)]
    public static class INT_TO_LINT  {
        public static Int64 __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return IN;
        }
        public static bool __Process_ENO(out Int64 OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = IN;
            return true;
        }
    }
}
