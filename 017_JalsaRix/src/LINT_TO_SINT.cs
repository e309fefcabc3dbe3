/*
 * Truncates LINT to a signed byte, so 130 becomes -126. The ENO variant reports success only when
 * IN lies within -128 through 127.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("SINT", IsInline = true)]
    public static class LINT_TO_SINT {
        public static SByte __Process([VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            return (SByte)IN;
        }
        public static bool __Process_ENO(out SByte OUT, [VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            OUT = (SByte)IN;
            return ((IN >= SByte.MinValue) && (IN <= SByte.MaxValue));
        }
    }
}
