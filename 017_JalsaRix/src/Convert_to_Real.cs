/*
 * Converts UDINT, UINT and USINT values to REAL (C# float). A float carries 24 significant bits,
 * so UINT and USINT values convert exactly. UDINT values above 16777216 (2^24) can round, and
 * their __Process_ENO reports that.
 */
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to Real
    [FUNCTION("REAL", IsInline = true)]
    public static class UDINT_TO_REAL {
        public static float __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // Rounds to the nearest float: 16777217 gives 16777216, and 4294967295 gives
            // 4294967296.
            return IN;
        }
        public static bool __Process_ENO(out float OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = IN;
            // The flag is false above 16777216, where rounding can start; 16777216 itself is exact
            // and passes.
            return (IN <= -16777216 || IN > 16777216) ? false : true;
        }
    }
    #endregion

    #region Unsigned16 to Real
    [FUNCTION("REAL", IsInline = true)]
    public static class UINT_TO_REAL {
        public static float __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            // Every ushort up to 65535 is exact in float, so no check is needed.
            return IN;
        }
        public static bool __Process_ENO(out float OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion

    #region USINT to Real
    [FUNCTION("REAL", IsInline = true)]
    public static class USINT_TO_REAL {
        public static float __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN) {      
            return IN;
        }
        public static bool __Process_ENO(out float OUT, [VAR_INPUT("USINT"), NameVisible(false)] ushort IN) {
            OUT = IN;
            return true;
        }
        /// <summary>
        /// A byte widens exactly to float, so the flag is true.
        /// </summary>
        public static bool __Process_ENO(out float OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion
}
