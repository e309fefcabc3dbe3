/*
 * Narrows UDINT and UINT values to USINT (C# byte) by keeping the low 8 bits. __Process_ENO
 * returns false above 255 but still writes the wrapped value to OUT.
 */
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to USInt
    [FUNCTION("USINT", IsInline = true)]
    public static class UDINT_TO_USINT {
        public static byte __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // 256 gives 0, and 511 gives 255.
            return (byte)IN;
        }
        public static bool __Process_ENO(out byte OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = (byte)IN;
            return IN <= byte.MaxValue;
        }
    }
    #endregion

    #region Unsigned16 to USInt
    [FUNCTION("USINT", IsInline = true)]
    public static class UINT_TO_USINT {
        public static byte __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            return (byte)IN;
        }
        public static bool __Process_ENO(out byte OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = (byte)IN;
            // The flag is true for 0 through 255; 256 gives OUT 0 and false.
            return IN <= byte.MaxValue;
        }
    }
    #endregion
}
