/*
 * Converts INT to LREAL exactly. The ENO variant takes the 16 bits as UInt16 and reads them back
 * as signed before widening, so 65535 gives -1.0.
 */
using System;
using System.Iec61131Lib;
namespace JalsaRix {
    [FUNCTION("LREAL", IsInline = true)]
    public static class INT_TO_LREAL {
        public static Double __Process([VAR_INPUT("INT"), NameVisible(false)]Int16 IN) {
            return IN;
        }
        public static bool __Process_ENO(out Double OUT, [VAR_INPUT("INT"), NameVisible(false)]UInt16 IN) {
            OUT = unchecked((Int16)IN);
            return true;
        }
    }
}
