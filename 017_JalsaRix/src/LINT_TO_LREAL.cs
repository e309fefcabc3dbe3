/*
 * Converts LINT to LREAL. The ENO variant reports success only within plus or minus 2^53, the
 * range in which every integer is exact as a double. So 2^53 + 1 fails, while OUT still holds the
 * rounded value.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("LREAL", IsInline = true)]
    public static class LINT_TO_LREAL {
        public static Double __Process([VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            return IN;
        }
        public static bool __Process_ENO(out Double OUT, [VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            OUT = IN;
            const Int64 REAL_VALUE_MAX = 9007199254740992;  //2^53
            const Int64 REAL_VALUE_MIN = -REAL_VALUE_MAX;
            return ((IN >= REAL_VALUE_MIN) && (IN <= REAL_VALUE_MAX));
        }
    }
}
