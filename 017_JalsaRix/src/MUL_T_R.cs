/*-----------------------------------------------------------------------------------------
 * Description: See the summary.
 *-----------------------------------------------------------------------------------------
 * This class is required for converting standard 2 ND Edition program that add TIME values with
 * real constant. This compiler with default settings does not automatically promote the REAL constant to a TIME value
 * and thus cannot use the add operators for TIME directly, just because the TIME constant is internally implemented as a REAL
 * and IEC specification also mentions that multiplying TIME with REAL will result in a TIME data type, but having a
 * implicit conversion defined from REAL to TIME through the conversion functions IEC specifications do not allow this for any REAL,
 * this is only possible for REAL constants. 
 * With the [Obsolete] attribute added to this function, it will always produce a compiler warning.
 * This functionality is only added to ease the conversion to IEC2ND.
 * This function name does not conform to the IEC specification
 *-----------------------------------------------------------------------------------------*/
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    #pragma warning disable 1591
    /// <summary>
    /// Kept only so older programs still compile; the Obsolete attribute makes every use produce a
    /// warning.
    /// </summary>
    [Obsolete("Please use MUL_TIME instead.")]
    [FUNCTION("TIME", IsInline = true)]
    public static class MUL_T_R
    {
        /// <summary>
        /// TIME is carried as a uint.
        /// </summary>
        public static uint __Process([NameVisible(false)][VAR_INPUT("TIME")] uint T_IN, [NameVisible(false)][VAR_INPUT("REAL")] float R_IN)
        {
            // The product is a float and the cast truncates toward zero, for example 1000 × 1.5
            // gives 1500 and 3 × 0.5 gives 1. The float product has a 24-bit mantissa, so large
            // T_IN values lose precision. Results outside the uint range are not checked here.
            uint MUL_T_R = (uint)(T_IN * R_IN);

            return MUL_T_R;
        }

        #region ENO Variant
            public static unsafe bool __Process_ENO(out uint MUL_T_R, [VAR_INPUT("TIME")] [NameVisible(false)] uint T_IN, [VAR_INPUT("REAL")] [NameVisible(false)] float R_IN)
        {
            // Multiplying in double keeps a 32-bit T_IN exact. Range checks are done on this value
            // before the cast is trusted.
            double tmp = (double)T_IN * R_IN;
            // The cast happens before validation, so OUT is undefined when ENO is false and must
            // not be used.
            MUL_T_R = (uint)tmp;

            uint R_INBinaryForm = *(uint*)(&R_IN);

            ulong tmpBinaryForm = *(ulong*)(&tmp);

            // ENO is true only for a finite, non-NaN product and R_IN, with the product between 0
            // and uint.MaxValue. A negative factor therefore fails unless the product is 0.
            return (tmpBinaryForm != FWUtils.BinaryRepresentation.DoublePositiveInfinity)
                   && (tmpBinaryForm != FWUtils.BinaryRepresentation.DoubleNegativeInfinity)
                   && (tmpBinaryForm != FWUtils.BinaryRepresentation.DoubleNaN)
                   && ((R_INBinaryForm & FWUtils.BinaryRepresentation.NonSignMask) != FWUtils.BinaryRepresentation.Infinity)
                   && (R_INBinaryForm != FWUtils.BinaryRepresentation.NaN)
                   && (tmp >= uint.MinValue)
                   && (tmp <= uint.MaxValue);
        }
        #endregion

    }
}
