/*
 * Keeps the low 8 bits of an INT as USINT, so -1 becomes 255. The ENO variant reports success only
 * for 0 through 255.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("USINT", IsInline = true)]
    public static class INT_TO_USINT {
        public static Byte __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return (Byte)IN;
        }
        public static bool __Process_ENO(out Byte OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = (Byte)IN;
            return ((IN >= 0) && (IN <= 255));
        }
    }
}
