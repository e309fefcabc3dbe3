/*
 * Shared float and double constants used by the conversion and math functions: integer range
 * bounds as floating values, limits for exact integer conversion, and raw IEEE 754 bit patterns
 * matched against reinterpreted inputs.
 */
using System;

namespace JalsaRix
{
	
	/// <summary>
	/// Single-precision constants; the UInt32 members are compared with a float's bits read through
	/// a uint pointer.
	/// </summary>
	internal class FLOAT
	{
		public const Single ZERO			= 0.0F;
		public const Single MAX_INT8		= 127.0F;
		public const Single MIN_INT8		= -128.0F;
		public const Single MAX_UINT8		= 255.0F;
		public const Single MAX_INT16		= 32767.0F;
		public const Single MIN_INT16		= -32768.0F;
		public const Single MAX_UINT16		= 65535.0F;
		public const Single MAX_INT32		= 2147483647.0F;
		public const Single MIN_INT32		= -2147483648.0F;
		public const Single MAX_UINT32		= 4294967295.0F;
		public const Single MAX_INT64		= 9223372036854775807.0F;
		public const Single MIN_INT64		= -9223372036854775808.0F;
		public const Single MAX_UINT64		= 18446744073709551615.0F;
		public const Single LIMIT_IEC_559	= 2097152.0F;
		public const Single LIMIT_IEC_559_LO= -2097152.0F;
		/// <summary>
		/// Equals 2^24: DINT_TO_REAL returns false from its ENO variant beyond ±this, because
		/// float's 24-bit significand cannot hold every larger integer exactly.
		/// </summary>
		public const Int32 LIMIT_IEC_559_INT= 16777216;
		public const Int32 LIMIT_IEC_559_INT_LO= -16777216;

		public const UInt32 NAN				= 0xFFC00000;
		public const UInt32 INFINITY		= 0x7F800000;
		/// <summary>
		/// Clears the sign bit, so the masked bits equal INFINITY for both +infinity and -infinity.
		/// </summary>
		public const UInt32 INFINITY_MASK   = 0x7FFFFFFF;
    }
	
	internal class DOUBLE
	{
		public const Double ZERO			= 0.0;
		public const Double MAX_INT8		= 127.0;
		public const Double MIN_INT8		= -128.0;
		public const Double MAX_UINT8		= 255.0;
		public const Double MAX_INT16		= 32767.0;
		public const Double MIN_INT16		= -32768.0;
		public const Double MAX_UINT16		= 65535.0;
		public const Double MAX_INT32		= 2147483647.0;
		public const Double MIN_INT32		= -2147483648.0;
		public const Double MAX_UINT32		= 4294967295.0;
		public const Double MAX_INT64		= 9223372036854775807.0;
		public const Double MIN_INT64		= -9223372036854775808.0;
		public const Double MAX_UINT64		= 18446744073709551615.0;
		public const Double LIMIT_IEC_559	= 1125899906842624.0;
		public const Double LIMIT_IEC_559_LO= -1125899906842624.0;
		/// <summary>
		/// Equals 2^53, past which double no longer holds every integer exactly.
		/// </summary>
		public const Int64 LIMIT_IEC_559_LINT = 9007199254740992;
		public const Int64 LIMIT_IEC_559_LINT_LO = -9007199254740992;

		public const UInt64 NAN				= 0xFFF8000000000000;
		public const UInt64 INFINITY		= 0x7FF0000000000000;
		/// <summary>
		/// Pattern for -infinity; the double checks compare INFINITY and MINFINITY separately
		/// instead of masking.
		/// </summary>
		public const UInt64 MINFINITY		= 0xFFF0000000000000;
		public const UInt64 INFINITY_MASK   = 0x7FFFFFFFFFFFFFFF;
	}
}
