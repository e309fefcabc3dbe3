/*
 * Keeps the low 32 bits of a LINT as DWORD, so -1 becomes 0xFFFFFFFF. The ENO variant reports
 * success only for 0 through 4294967295, and OUT is written either way.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("DWORD", IsInline = true)]
    public static class LINT_TO_DWORD {
        public static UInt32 __Process([VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            return (UInt32)IN;
        }
        public static bool __Process_ENO(out UInt32 OUT, [VAR_INPUT("LINT"), NameVisible(false)]Int64 IN) {
            OUT = (UInt32)IN;
            return ((IN >= UInt32.MinValue) && (IN <= UInt32.MaxValue));
        }
    }
}
