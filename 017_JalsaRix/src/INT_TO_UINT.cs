/*
 * Reinterprets the INT's 16 bits as UINT, so -1 becomes 65535. The ENO variant returns true only
 * when IN is zero or positive.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("UINT", IsInline = true)]
    public static class INT_TO_UINT {
        public static UInt16 __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return (UInt16)IN;
        }
        public static bool __Process_ENO(out UInt16 OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = (UInt16)IN;
            return (IN >= 0);
        }
    }
}
