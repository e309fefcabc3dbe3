/*
 * Converts UDINT, UINT and USINT values to INT (Int16). The two wider sources are narrowed by a
 * cast that keeps the low 16 bits read as signed, and their __Process_ENO returns false above
 * 32767. USINT widens exactly.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to Int
    [FUNCTION("INT", IsInline = true)]
    public static class UDINT_TO_INT {
        public static Int16 __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // Keeps the low 16 bits: 70000 gives 4464 (70000 - 65536).
            return (Int16)IN;
        }
        public static bool __Process_ENO(out Int16 OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = (Int16)IN;
            // The flag is true only for 0 through 32767, although OUT is always written.
            return IN <= Int16.MaxValue;
        }
    }
    #endregion

    #region Unsigned16 to Int
    [FUNCTION("INT", IsInline = true)]
    public static class UINT_TO_INT {
        public static Int16 __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            // A ushort can still overflow Int16: 40000 gives -25536, and 32768 gives -32768.
            return (Int16)IN;
        }
        public static bool __Process_ENO(out Int16 OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = (Int16)IN;
            // Values from 32768 to 65535 return false because they come out negative.
            return IN <= Int16.MaxValue;
        }
    }
    #endregion

    #region Unsigned8 to Int
    [FUNCTION("INT", IsInline = true)]
    public static class USINT_TO_INT {
        public static Int16 __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN) {      
            // Implicit widening; every byte value fits in Int16.
            return IN;
        }
        public static bool __Process_ENO(out Int16 OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion
}
