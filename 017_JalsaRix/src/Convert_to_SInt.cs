/*
 * Converts UDINT and UINT values to SINT (C# sbyte) by keeping the low 8 bits read as signed.
 * __Process_ENO writes that value to OUT and returns false for inputs above 127.
 */
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned32 to SInt
    [FUNCTION("SINT", IsInline = true)]
    public static class UDINT_TO_SINT {
        public static sbyte __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // 200 gives -56, and 256 gives 0.
            return (sbyte)IN;
        }
        public static bool __Process_ENO(out sbyte OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = (sbyte)IN;
            // The flag is true only for 0 through 127.
            return IN <= sbyte.MaxValue;
        }
   }
    #endregion

    #region Unsigned16 to SInt
    [FUNCTION("SINT", IsInline = true)]
    public static class UINT_TO_SINT {
        public static sbyte __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            return (sbyte)IN;
        }
        public static bool __Process_ENO(out sbyte OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = (sbyte)IN;
            // 128 already fails, even though it would fit an unsigned byte.
            return IN <= sbyte.MaxValue;
        }
    }
    #endregion
}
