/*
 * Narrows INT to BYTE by keeping the low 8 bits, so 300 becomes 44. The ENO variant reports
 * success only for 0 through 255.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("BYTE", IsInline = true)]
    public static class INT_TO_BYTE {
        public static byte __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return (Byte)IN;
        }
        public static bool __Process_ENO(out Byte OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = (Byte)IN;
            return ((IN >= 0) && (IN <= 255));
        }
    }
}
