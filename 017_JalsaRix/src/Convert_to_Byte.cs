/*
 * Converts UINT, UDINT and USINT values to BYTE. The wider sources are narrowed by a cast that
 * keeps the low 8 bits, and their __Process_ENO returns false when the input exceeds 255. The
 * USINT source already shares C# byte, so it passes through.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix {
    #region Unsigned16 to Byte
    [FUNCTION("BYTE", IsInline = true)]
    public static class UINT_TO_BYTE {
        /// <summary>
        /// Keeps the low 8 bits: 300 gives 44 (300 - 256).
        /// </summary>
        public static byte __Process([VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {      
            return (byte)IN;
        }
        public static bool __Process_ENO(out byte OUT, [VAR_INPUT("UINT"), NameVisible(false)] ushort IN) {
            OUT = (byte)IN;
            // For an unsigned input only the 255 upper bound can fail. OUT is written before the
            // test, so it holds the wrapped value even when the flag is false.
            return IN >= byte.MinValue && IN <= byte.MaxValue;
        }
    }
    #endregion

    #region Unsigned32 to Byte
    [FUNCTION("BYTE", IsInline = true)]
    public static class UDINT_TO_BYTE {
        public static byte __Process([VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {      
            // Keeps the low 8 bits: 0x1FF (511) gives 255, and the flag below is false for it.
            return (byte)IN;
        }
        public static bool __Process_ENO(out byte OUT, [VAR_INPUT("UDINT"), NameVisible(false)] uint IN) {
            OUT = (byte)IN;
            return IN >= byte.MinValue && IN <= byte.MaxValue;
        }
    }
    #endregion

    #region USINT to Byte
    [FUNCTION("BYTE", IsInline = true)]
    public static class USINT_TO_BYTE {
        public static byte __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN) {      
            // USINT and BYTE are both C# byte, so the value is returned as is.
            return IN;
        }
        public static bool __Process_ENO(out byte OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN) {
            OUT = IN;
            return true;
        }
    }
    #endregion
}
