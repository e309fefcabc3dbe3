/*
 * Keeps the low 8 bits of an INT as a signed byte, so 200 becomes -56. The ENO variant reports
 * success only for -128 through 127.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("SINT", IsInline = true)]
    public static class INT_TO_SINT {
        public static SByte __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return (SByte)IN;
        }
        public static bool __Process_ENO(out SByte OUT, [VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            OUT = (SByte)IN;
            return ((IN >= -128) && (IN <= 127));
        }
    }
}
