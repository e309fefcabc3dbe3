/*
 * Truncates LINT to 16 bits, so 70000 becomes 4464. The ENO variant reports success only for
 * -32768 through 32767.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("INT", IsInline = true)]
    public static class LINT_TO_INT {
        public static Int16 __Process([VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            return (Int16)IN;
        }
        public static bool __Process_ENO(out Int16 OUT, [VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            OUT = (Int16)IN;
            return ((IN >= Int16.MinValue) && (IN <= Int16.MaxValue));
        }
    }
}
