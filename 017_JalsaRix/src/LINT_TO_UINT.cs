/*
 * Truncates LINT to 16 bits as UINT, so 65537 becomes 1 and -1 becomes 65535. The ENO variant
 * reports success only for 0 through 65535.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("UINT", IsInline = true)]
    public static class LINT_TO_UINT {
        public static UInt16 __Process([VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            return (UInt16)IN;
        }
        public static bool __Process_ENO(out UInt16 OUT, [VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            OUT = (UInt16)IN;
            return ((IN >= UInt16.MinValue) && (IN <= UInt16.MaxValue));
        }
    }
}
