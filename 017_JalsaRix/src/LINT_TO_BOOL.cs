/*
 * Maps LINT to BOOL as IN != 0, so any nonzero value, negatives included, gives TRUE. The ENO
 * variant returns true for every input.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("BOOL", IsInline = true)]
    public static class LINT_TO_BOOL {
        public static Boolean __Process([VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            return (IN != 0);
        }
        public static bool __Process_ENO(out Boolean OUT, [VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            OUT = (IN != 0);
            return true;
        }
    }
}
