/*
 * Converts LINT to REAL. The ENO variant takes a Double, narrows it to Single, and reports success
 * only within plus or minus 2^24, where every integer is exact as a float. So 16777217 fails, and
 * OUT still gets the rounded value.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("REAL", IsInline = true)]
    public static class LINT_TO_REAL {
        public static Single __Process([VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            return IN;
        }
        public static bool __Process_ENO(out Single OUT, [VAR_INPUT("LINT"), NameVisible(false)]Double IN) {
            OUT = (Single)IN;
            const Int64 REAL_VALUE_MAX = 16777216;  //2^24
            const Int64 REAL_VALUE_MIN = -REAL_VALUE_MAX;
            return ((IN >= REAL_VALUE_MIN) && (IN <= REAL_VALUE_MAX));
        }
    }
}
