/*
 * Truncates LINT to its low 8 bits as BYTE, so 257 becomes 1. The ENO variant reports success only
 * when IN lies within 0 through 255.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("BYTE", IsInline = true)]
    public static class LINT_TO_BYTE {
        public static Byte __Process([VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            return (Byte)IN;
        }
        public static bool __Process_ENO(out Byte OUT, [VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            OUT = (Byte)IN;
            return ((IN >= Byte.MinValue) && (IN <= Byte.MaxValue));
        }
    }
}
