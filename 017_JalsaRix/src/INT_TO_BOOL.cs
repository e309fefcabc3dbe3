/*
 * Converts INT to BOOL as IN != 0, so both -1 and 1 give TRUE. The ENO variant writes OUT and
 * returns true for every input.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix {

    [FUNCTION("BOOL", IsInline = true)]
    public static class INT_TO_BOOL {
        public static Boolean __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return IN != 0;
        }
        public static Boolean __Process_ENO(out System.Boolean OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = IN != 0;
            return true;
        }

    }
}
