/*
 * Copies the INT's 16 bits unchanged into a WORD, so -1 becomes 0xFFFF. The ENO variant returns
 * true for every input.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("WORD", IsInline = true)]
    public static class INT_TO_WORD {
        public static UInt16 __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return (UInt16)IN;
        }
        public static bool __Process_ENO(out UInt16 OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = (UInt16)IN;
            return true;
        }
    }
}
