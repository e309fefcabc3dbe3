/*
 * Converts UDINT, UINT and USINT values to DINT (C# int). A UDINT can exceed the range of int, so
 * its cast reinterprets the bits and its __Process_ENO flags values above Int32.MaxValue. UINT and
 * USINT widen exactly and always report true.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to DInt
    [FUNCTION("DINT", IsInline = true)]
    public static class UDINT_TO_DINT {
        public static int __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // The 32 bits are read as signed: 3000000000 gives 3000000000 - 4294967296 =
            // -1294967296.
            return (int)IN;
        }
        public static bool __Process_ENO(out int OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = (int)IN;
            // 2147483647 passes; 2147483648 becomes int.MinValue and returns false.
            return IN <= Int32.MaxValue;
        }
    }
    #endregion

    #region Unsigned16 to DInt
    [FUNCTION("DINT", IsInline = true)]
    public static class UINT_TO_DINT {
        public static int __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            // Implicit widening; every ushort value from 0 to 65535 fits in int.
            return IN;
        }
        public static bool __Process_ENO(out int OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion

    #region Unsigned8 to DInt
    [FUNCTION("DINT", IsInline = true)]
    public static class USINT_TO_DINT {
        public static int __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN) {      
            // Implicit widening of 0 to 255 into int, which cannot fail.
            return IN;
        }
        public static bool __Process_ENO(out int OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion
}
