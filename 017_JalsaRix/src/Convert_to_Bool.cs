/*
 * Maps UDINT, UINT and USINT values to BOOL by testing for zero, with one static class per source
 * type. __Process gives the result, and __Process_ENO stores that result in OUT and returns true,
 * because every input has a BOOL result.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to Boolean
    [FUNCTION("BOOL", IsInline = true)]
    public static class UDINT_TO_BOOL {      
        /// <summary>
        /// Only 0 maps to false; any other value, such as 1 or 4294967295, maps to true.
        /// </summary>
        public static bool __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            return IN == 0 ? false : true;
        }
        /// <summary>
        /// OUT is taken from __Process, so both entry points share one rule.
        /// </summary>
        public static bool __Process_ENO(out bool OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = UDINT_TO_BOOL.__Process(IN);
            return true;
        }
    }
    #endregion

    #region Unsigned16 to Boolean
    [FUNCTION("BOOL", IsInline = true)]
    public static class UINT_TO_BOOL {
        public static bool __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            return IN == 0 ? false : true;
        }
        /// <summary>
        /// OUT is taken from __Process so the zero test lives in one place; the flag cannot fail.
        /// </summary>
        public static bool __Process_ENO(out bool OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = UINT_TO_BOOL.__Process(IN);
            return true;
        }
    }
    #endregion

    #region USINT to Boolean
    [FUNCTION("BOOL", IsInline = true)]
    public static class USINT_TO_BOOL {
        public static bool __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN) {      
            return IN == 0 ? false : true;
        }
        /// <summary>
        /// OUT is taken from __Process; every byte value gives a BOOL, so the method returns true.
        /// </summary>
        public static bool __Process_ENO(out bool OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN) {
            OUT = USINT_TO_BOOL.__Process(IN);
            return true;
        }
    }
    #endregion
}
