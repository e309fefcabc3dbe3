/*
 * Clamps a value between a lower bound MN and an upper bound MX for elementary types and strings,
 * and also tests whether one string sorts before another. The generic LIMIT class picks the
 * element type at run time from IN's type handle and works through raw pointers. Its typed
 * __Process_ENO overloads and the LIMIT_DINT, LIMIT_INT, LIMIT_REAL and LIMIT_SINT classes clamp
 * plain values and also return an enable-out flag. Each clamp first raises the value to MN and
 * then lowers it to MX, so when MN exceeds MX the result is MX. Strings share one private Limit
 * routine that reports problems through error codes: __Process turns these into a logged error and
 * an abort, while __Process_ENO turns them into a false flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix {
	/// <summary>
	/// Generic clamp that dispatches on the element type at run time, plus typed overloads that
	/// also return an enable-out flag.
	/// </summary>
	[FUNCTION("ANY_ELEMENTARY")] 
	public class LIMIT {

		public LIMIT(){ 
		}
		
		public unsafe static void __Process(ref System.Iec61131Lib.Any LIMIT,
		[VAR_INPUT("ANY_ELEMENTARY",true)] ref System.Iec61131Lib.Any MN,
		[VAR_INPUT("ANY_ELEMENTARY",true)] ref System.Iec61131Lib.Any IN,
		[VAR_INPUT("ANY_ELEMENTARY",true)] ref System.Iec61131Lib.Any MX) {
			// Enum values dispatch on their underlying integer type. MN, MX and LIMIT are read and
			// written with the type taken from IN alone, so all four must share that type. A type
			// without a case falls to default and leaves LIMIT unwritten.
			switch (Helper.IsEnum(IN.pRuntimeTypeHandle) ? Helper.GetEnumUnderlyingType(IN.pRuntimeTypeHandle) : Helper.GetType(IN.pRuntimeTypeHandle))
			{
				case (ushort)Eclr.Type.BOOL :
					{
						bool* pOut = (bool*)LIMIT.pValue;
						// BOOL values are mapped to 0 or 1 so the same raise-then-lower steps
						// work. For example, IN=false, MN=true and MX=true gives 0, which is
						// raised to 1 and is not above 1, so the output is true.
						byte param1 = 0;
						if (*(bool*)IN.pValue) {
							param1 = 1;
						}
						byte param2 = 0;
						if (*(bool*)MN.pValue) {
							param2 = 1;
						}
						byte param3 = 0;
						if (*(bool*)MX.pValue) {
							param3 = 1;
						}
						if (param1 < param2) {
							param1 = param2;
						}
						if (param1 > param3) {
							param1 = param3;
						}
						// The clamped 0 or 1 is turned back into a bool only when writing the
						// output.
						if (param1 != 0) {
							*pOut = true;
						} else {
							*pOut = false;
						}
					}
					break;
				case (ushort)Eclr.Type.SINT :
					{
						// IN is copied into a local so the input is not changed while clamping,
						// and the bounds are read through their pointers. For example, MN=10, IN=7
						// and MX=5: 7 is raised to 10 and then lowered to 5, so MX wins when the
						// bounds are reversed.
						sbyte param1= (*(sbyte*)IN.pValue);
						sbyte* param2 = (sbyte*)MN.pValue;
						sbyte* param3 = (sbyte*)MX.pValue;
						sbyte* pOut = (sbyte*)LIMIT.pValue;
						if ( param1 < *param2 ) {
							param1 = *param2;
						}
						if ( param1 > *param3 ) {
							param1 = *param3;
						}
						*pOut = param1;
					}
					break;
				case (ushort)Eclr.Type.USINT :
					{
						byte param1= (*(byte*)IN.pValue);
						byte* param2 = (byte*)MN.pValue;
						byte* param3 = (byte*)MX.pValue;
						byte* pOut = (byte*)LIMIT.pValue;
						if ( param1 < *param2 ) {
							param1 = *param2;
						}
						if ( param1 > *param3 ) {
							param1 = *param3;
						}
						*pOut = param1;
					}
					break;
				case (ushort)Eclr.Type.INT :
					{
						short param1= (*(short*)IN.pValue);
						short* param2 = (short*)MN.pValue;
						short* param3 = (short*)MX.pValue;
						short* pOut = (short*)LIMIT.pValue;
						if ( param1 < *param2 ) {
							param1 = *param2;
						}
						if ( param1 > *param3 ) {
							param1 = *param3;
						}
						*pOut = param1;
					}
					break;
				case (ushort)Eclr.Type.UINT :
					{
						ushort param1= (*(ushort*)IN.pValue);
						ushort* param2 = (ushort*)MN.pValue;
						ushort* param3 = (ushort*)MX.pValue;
						ushort* pOut = (ushort*)LIMIT.pValue;
						if ( param1 < *param2 ) {
							param1 = *param2;
						}
						if ( param1 > *param3 ) {
							param1 = *param3;
						}
						*pOut = param1;
					}
					break;
				case (ushort)Eclr.Type.DINT :
					{
						int param1= (*(int*)IN.pValue);
						int* param2 = (int*)MN.pValue;
						int* param3 = (int*)MX.pValue;
						int* pOut = (int*)LIMIT.pValue;
						if ( param1 < *param2 ) {
							param1 = *param2;
						}
						if ( param1 > *param3 ) {
							param1 = *param3;
						}
						*pOut = param1;
					}
					break;
				case (ushort)Eclr.Type.UDINT :
					{
						uint param1= (*(uint*)IN.pValue);
						uint* param2 = (uint*)MN.pValue;
						uint* param3 = (uint*)MX.pValue;
						uint* pOut = (uint*)LIMIT.pValue;
						if ( param1 < *param2 ) {
							param1 = *param2;
						}
						if ( param1 > *param3 ) {
							param1 = *param3;
						}
						*pOut = param1;
					}
					break;
				case (ushort)Eclr.Type.LINT :
					{
						long param1= (*(long*)IN.pValue);
						long* param2 = (long*)MN.pValue;
						long* param3 = (long*)MX.pValue;
						long* pOut = (long*)LIMIT.pValue;
						if ( param1 < *param2 ) {
							param1 = *param2;
						}
						if ( param1 > *param3 ) {
							param1 = *param3;
						}
						*pOut = param1;
					}
					break;
				case (ushort)Eclr.Type.ULINT :
					{
						ulong param1= (*(ulong*)IN.pValue);
						ulong* param2 = (ulong*)MN.pValue;
						ulong* param3 = (ulong*)MX.pValue;
						ulong* pOut = (ulong*)LIMIT.pValue;
						if ( param1 < *param2 ) {
							param1 = *param2;
						}
						if ( param1 > *param3 ) {
							param1 = *param3;
						}
						*pOut = param1;
					}
					break;
				case (ushort)Eclr.Type.REAL :
					{
						// If IN is NaN, both comparisons are false, so NaN passes through
						// unchanged. A NaN bound is likewise never applied.
						float param1= (*(float*)IN.pValue);
						float* param2 = (float*)MN.pValue;
						float* param3 = (float*)MX.pValue;
						float* pOut = (float*)LIMIT.pValue;
						if ( param1 < *param2 ) {
							param1 = *param2;
						}
						if ( param1 > *param3 ) {
							param1 = *param3;
						}
						*pOut = param1;
					}
					break;
				case (ushort)Eclr.Type.LREAL :
					{
						double param1= (*(double*)IN.pValue);
						double* param2 = (double*)MN.pValue;
						double* param3 = (double*)MX.pValue;
						double* pOut = (double*)LIMIT.pValue;
						if ( param1 < *param2 ) {
							param1 = *param2;
						}
						if ( param1 > *param3 ) {
							param1 = *param3;
						}
						*pOut = param1;
					}
					break;
				default :
					break;
			}
		}
		
		[return: RETURN("BOOL")]
		public static bool __Process_ENO(out bool LIMIT,
		[VAR_INPUT("BOOL")] bool MN,
		[VAR_INPUT("BOOL")] bool IN,
		[VAR_INPUT("BOOL")] bool MX) {
			// retVal is false only when IN is false and MN is true, which raises the result to MN.
			// The next test is false only when the result is true and MX is false, which lowers it
			// to MX. This matches the 0/1 clamp in the generic BOOL case.
			LIMIT = IN;
			bool retVal = LIMIT || !MN;
			if (!retVal) { LIMIT = MN; }
			retVal = !LIMIT || MX;
			if (!retVal) { LIMIT = MX; }
			// The flag is false only when MN is true and MX is false. Unlike the numeric
			// overloads, equal bounds give true.
			return (MN == MX) || MX;
		}
		
		[return: RETURN("BOOL")]
		public static bool __Process_ENO(out sbyte LIMIT,
		[VAR_INPUT("SINT")] sbyte MN,
		[VAR_INPUT("SINT")] sbyte IN,
		[VAR_INPUT("SINT")] sbyte MX) {
			// The value is clamped even when the flag comes out false.
			LIMIT = IN;
			bool retVal = (LIMIT >= MN);
			if (!retVal) { LIMIT = MN; }
			retVal = (LIMIT <= MX);
			if (!retVal) { LIMIT = MX; }
			// The flag needs MN strictly below MX. For example, MN=MX=3 still yields LIMIT=3, but
			// the flag is false.
			return (MN < MX);
		}
		
		[return: RETURN("BOOL")]
		public static bool __Process_ENO(out byte LIMIT,
		[VAR_INPUT("USINT")] byte MN,
		[VAR_INPUT("USINT")] byte IN,
		[VAR_INPUT("USINT")] byte MX) {
			LIMIT = IN;
			bool retVal = (LIMIT >= MN);
			if (!retVal) { LIMIT = MN; }
			retVal = (LIMIT <= MX);
			if (!retVal) { LIMIT = MX; }
			return (MN < MX);
		}
		
		[return: RETURN("BOOL")]
		public static bool __Process_ENO(out short LIMIT,
		[VAR_INPUT("INT")] short MN,
		[VAR_INPUT("INT")] short IN,
		[VAR_INPUT("INT")] short MX) {
			LIMIT = IN;
			bool retVal = (LIMIT >= MN);
			if (!retVal) { LIMIT = MN; }
			retVal = (LIMIT <= MX);
			if (!retVal) { LIMIT = MX; }
			return (MN < MX);
		}
		
		[return: RETURN("BOOL")]
		public static bool __Process_ENO(out ushort LIMIT,
		[VAR_INPUT("UINT")] ushort MN,
		[VAR_INPUT("UINT")] ushort IN,
		[VAR_INPUT("UINT")] ushort MX) {
			LIMIT = IN;
			bool retVal = (LIMIT >= MN);
			if (!retVal) { LIMIT = MN; }
			retVal = (LIMIT <= MX);
			if (!retVal) { LIMIT = MX; }
			return (MN < MX);
		}
		
		[return: RETURN("BOOL")]
		public static bool __Process_ENO(ref int LIMIT,
		[VAR_INPUT("DINT")] int MN,
		[VAR_INPUT("DINT")] int IN,
		[VAR_INPUT("DINT")] int MX) {
			LIMIT = IN;
			bool retVal = (LIMIT >= MN);
			if (!retVal) { LIMIT = MN; }
			retVal = (LIMIT <= MX);
			if (!retVal) { LIMIT = MX; }
			return (MN < MX);
		}
		
		[return: RETURN("BOOL")]
		public static bool __Process_ENO(ref uint LIMIT,
		[VAR_INPUT("UDINT")] uint MN,
		[VAR_INPUT("UDINT")] uint IN,
		[VAR_INPUT("UDINT")] uint MX) {
			LIMIT = IN;
			bool retVal = (LIMIT >= MN);
			if (!retVal) { LIMIT = MN; }
			retVal = (LIMIT <= MX);
			if (!retVal) { LIMIT = MX; }
			return (MN < MX);
		}
		
		[return: RETURN("BOOL")]
		public static bool __Process_ENO(ref long LIMIT,
		[VAR_INPUT("LINT")] long MN,
		[VAR_INPUT("LINT")] long IN,
		[VAR_INPUT("LINT")] long MX) {
			LIMIT = IN;
			bool retVal = (LIMIT >= MN);
			if (!retVal) { LIMIT = MN; }
			retVal = (LIMIT <= MX);
			if (!retVal) { LIMIT = MX; }
			return (MN < MX);
		}
		
		[return: RETURN("BOOL")]
		public static bool __Process_ENO(ref ulong LIMIT,
		[VAR_INPUT("ULINT")] ulong MN,
		[VAR_INPUT("ULINT")] ulong IN,
		[VAR_INPUT("ULINT")] ulong MX) {
			LIMIT = IN;
			bool retVal = (LIMIT >= MN);
			if (!retVal) { LIMIT = MN; }
			retVal = (LIMIT <= MX);
			if (!retVal) { LIMIT = MX; }
			return (MN < MX);
		}
		
		[return: RETURN("BOOL")]
		public unsafe static bool __Process_ENO(out float LIMIT,
		[VAR_INPUT("REAL")] float MN,
		[VAR_INPUT("REAL")] float IN,
		[VAR_INPUT("REAL")] float MX) {
			// The value is clamped before any flag checks, so LIMIT is always written, even when
			// the flag is false.
			LIMIT = IN;
			if (LIMIT < MN) { LIMIT = MN; }
			if (LIMIT > MX) { LIMIT = MX; }
			// IN, MN and MX are reinterpreted as their raw 32-bit patterns through pointer casts.
			// The flag is false if any of them matches one of the rejected patterns; the first
			// test clears the sign bit, so it matches either sign. The flag is also false if MN is
			// not below MX, which always happens when either bound is NaN.
			uint Bits_IN = *((uint*)(&IN));
			uint Bits_MN = *((uint*)(&MN));
			uint Bits_MX = *((uint*)(&MX));
			return (
				(
					(	
						((Bits_IN & 0x7FFFFFFFu) != 0x7F800000u) && 
						(Bits_IN != 0xFFC00000u)
					) 
					&& (
						((Bits_MN & 0x7FFFFFFFu) != 0x7F800000u) && 
						(Bits_MN != 0xFFC00000u)
						)
					&&
					(
						((Bits_MX & 0x7FFFFFFFu) != 0x7F800000u) && 
						(Bits_MX != 0xFFC00000u)
						)
				)
				&& ( MN < MX )
			);
		}
		
		[return: RETURN("BOOL")]
		public unsafe static bool __Process_ENO(out double LIMIT,
		[VAR_INPUT("LREAL")] double MN,
		[VAR_INPUT("LREAL")] double IN,
		[VAR_INPUT("LREAL")] double MX) {
			LIMIT = IN;
			if (LIMIT < MN) { LIMIT = MN; }
			if (LIMIT > MX) { LIMIT = MX; }
			// This is the same flag rule on raw 64-bit patterns. Here each pattern is compared
			// whole, so each sign variant is listed as a separate constant.
			ulong Bits_IN = *((ulong*)(&IN));
			ulong Bits_MN = *((ulong*)(&MN));
			ulong Bits_MX = *((ulong*)(&MX));
			return ((Bits_IN != 0x7FF0000000000000ul) && 
				(Bits_IN != 0xFFF0000000000000ul) && 
				(Bits_IN != 0xFFF8000000000000ul) && 
				(Bits_MN != 0x7FF0000000000000ul) && 
				(Bits_MN != 0xFFF0000000000000ul) && 
				(Bits_MN != 0xFFF8000000000000ul) && 
				(Bits_MX != 0x7FF0000000000000ul) && 
				(Bits_MX != 0xFFF0000000000000ul) && 
				(Bits_MX != 0xFFF8000000000000ul) && 
				(MN < MX));
		}
	}

	/// <summary>
	/// DINT-only clamp that takes and returns plain values, plus an enable-out variant.
	/// </summary>
	[FUNCTION("DINT")]
	public class LIMIT_DINT {

		public LIMIT_DINT(){ 
		} 

		[return: RETURN("DINT")]
		public static int __Process([VAR_INPUT("DINT")] int MN, [VAR_INPUT("DINT")] int IN, [VAR_INPUT("DINT")] int MX){
			// Raising to MN first and lowering to MX second means MX wins when MN > MX.
			int temp = IN;
			if ( temp < MN ) {
				temp = MN;
			}

			if ( temp > MX ) {
				temp = MX;
			}

			return temp;
		}
		
		
		[return: RETURN("BOOL")]
		public static bool __Process_ENO(ref int LIMIT,
		[VAR_INPUT("DINT")] int MN,
		[VAR_INPUT("DINT")] int IN,
		[VAR_INPUT("DINT")] int MX) {
			// The enable-out variant reuses __Process, so its value always matches the plain call.
			// Only the MN < MX flag is added.
			LIMIT = __Process(MN, IN, MX);
			return (MN < MX);
		}
	}

	[FUNCTION("INT")]
	public class LIMIT_INT {

		public LIMIT_INT(){ 
		}

		[return: RETURN("INT")]
		public static short __Process([VAR_INPUT("INT")] short MN, [VAR_INPUT("INT")] short IN, [VAR_INPUT("INT")] short MX){
			short temp = IN;
			if ( temp < MN ) {
				temp = MN;
			}

			if ( temp > MX ) {
				temp = MX;
			}

			return temp;
		}
		
		[return: RETURN("BOOL")]
		public static bool __Process_ENO(out short LIMIT,
		[VAR_INPUT("INT")] short MN,
		[VAR_INPUT("INT")] short IN,
		[VAR_INPUT("INT")] short MX) {
			// The clamp comes from __Process; a false flag still leaves LIMIT written.
			LIMIT = __Process(MN, IN, MX);
			return (MN < MX);
		}
	}

	/// <summary>
	/// REAL-only clamp with an enable-out variant that applies the same bit-pattern checks as the
	/// generic REAL overload.
	/// </summary>
	[FUNCTION("REAL")]
	public class LIMIT_REAL {

		public LIMIT_REAL(){ 
		}

		[return: RETURN("REAL")]
		public static float __Process([VAR_INPUT("REAL")] float MN, [VAR_INPUT("REAL")] float IN, [VAR_INPUT("REAL")] float MX){
			// A NaN IN fails both comparisons and is returned unchanged.
			float temp = IN;
			if ( temp < MN ) {
				temp = MN;
			}

			if ( temp > MX ) {
				temp = MX;
			}

			return temp;
		}
		
		[return: RETURN("BOOL")]
		public unsafe static bool __Process_ENO(out float LIMIT,
		[VAR_INPUT("REAL")] float MN,
		[VAR_INPUT("REAL")] float IN,
		[VAR_INPUT("REAL")] float MX) {
			// The bits are read from the parameters, not from the clamped result, so the checks
			// look at the caller's inputs.
			LIMIT = __Process(MN, IN, MX);
			uint Bits_IN = *((uint*)(&IN));
			uint Bits_MN = *((uint*)(&MN));
			uint Bits_MX = *((uint*)(&MX));
			return (
				(
					(	
						((Bits_IN & 0x7FFFFFFFu) != 0x7F800000u) && 
						(Bits_IN != 0xFFC00000u)
					) 
					&& (
						((Bits_MN & 0x7FFFFFFFu) != 0x7F800000u) && 
						(Bits_MN != 0xFFC00000u)
						)
					&&
					(
						((Bits_MX & 0x7FFFFFFFu) != 0x7F800000u) && 
						(Bits_MX != 0xFFC00000u)
						)
				)
				&& ( MN < MX )
			);
		}
	}

	/// <summary>
	/// SINT-only clamp with an enable-out variant.
	/// </summary>
	[FUNCTION("SINT")]
	public class LIMIT_SINT {

		public LIMIT_SINT(){ 
		}


		[return: RETURN("SINT")]
		public static sbyte __Process([VAR_INPUT("SINT")] sbyte MN, [VAR_INPUT("SINT")] sbyte IN, [VAR_INPUT("SINT")] sbyte MX){
			sbyte temp = IN;
			if ( temp < MN ) {
				temp = MN;
			}

			if ( temp > MX ) {
				temp = MX;
			}

			return temp;
		}

		[return: RETURN("BOOL")]
		public static bool __Process_ENO(out sbyte LIMIT,
		[VAR_INPUT("SINT")] sbyte MN,
		[VAR_INPUT("SINT")] sbyte IN,
		[VAR_INPUT("SINT")] sbyte MX) {
			// The flag is false when MN >= MX, but the clamped value is still returned.
			LIMIT = __Process(MN, IN, MX);
			return (MN < MX);

		}

	}

	/// <summary>
	/// STRING clamp that orders strings with FWUtils.StringCompare and copies the chosen bound or
	/// input into the output buffer.
	/// </summary>
	[FUNCTION("STRING")]
	public class LIMIT_STRING {
		
		public LIMIT_STRING(){ 
		}
		
		public static void __Process(
		ref System.Iec61131Lib.IecStringEx LIMIT_STRING,
		[VAR_INPUT("STRING",true)] ref System.Iec61131Lib.IecStringEx MN,
		[VAR_INPUT("STRING",true)] ref System.Iec61131Lib.IecStringEx IN,
		[VAR_INPUT("STRING",true)] ref System.Iec61131Lib.IecStringEx MX){
			// Both codes start at zero, and a nonzero errorID after Limit means a copy did not
			// fit.
			ushort errorID = 0;
			ushort errorQ = 0;
			
			// On error, the qualifier and identifier returned by Limit are logged for the current
			// domain and the resource is aborted. Limit has already emptied LIMIT_STRING by then.
			Limit(ref LIMIT_STRING, ref MN, ref IN, ref MX, out errorID, out errorQ);
			if ( errorID != 0 ) {
				// report the error for this domain
				Eclr.ErrorLog.SetError( errorQ, errorID, Eclr.Pcos.PcosDomain.GetHandle() );
				// and abort the execution of this resource with abort reason 9
				Eclr.Pcos.PcosDomain.Abort((ushort)Eclr.Pcos.SystemEvents.ExcString);
			}
		}
		
		[return: RETURN("BOOL")]
		public unsafe static bool __Process_ENO(
		ref System.Iec61131Lib.IecStringEx LIMIT_STRING,
		[VAR_INPUT("STRING",true)] ref System.Iec61131Lib.IecStringEx MN,
		[VAR_INPUT("STRING",true)] ref System.Iec61131Lib.IecStringEx IN,
		[VAR_INPUT("STRING",true)] ref System.Iec61131Lib.IecStringEx MX) {
			ushort errorID = 0;
			ushort errorQ = 0;
			Limit(ref LIMIT_STRING, ref MN, ref IN, ref MX, out errorID, out errorQ);
			
			// Unlike the numeric versions, equal MN and MX still give true here because the test
			// is <= 0. Any error code from Limit gives false, and no abort happens.
			return (errorID == 0) && (FWUtils.StringCompare( MN.GetIecString(), MX.GetIecString() ) <= 0);
		}
		
		
		/** 
		 * This is the heart of the LIMIT function for strings: IN is limited
		 * to MN and MX by string comparison and copied into LIMIT_STRING.
		 */
		private unsafe static void Limit(
		ref System.Iec61131Lib.IecStringEx LIMIT_STRING,
		ref System.Iec61131Lib.IecStringEx MN,
		ref System.Iec61131Lib.IecStringEx IN,
		ref System.Iec61131Lib.IecStringEx MX,
		out ushort errorID,
		out ushort errorQ) {
			// The comparisons work on the raw string buffers, while copy sizes come from each
			// string's currentLength.
			byte * st_LIMIT_STRING = LIMIT_STRING.GetIecString();
			byte * st_IN = IN.GetIecString();
			byte * st_MN = MN.GetIecString();
			byte * st_MX = MX.GetIecString();
			errorID = 0;
			errorQ = 0;
			
			// In step one, an IN that sorts at or before MN is replaced by MN; otherwise IN is
			// copied. For example, MN "B", MX "D" and IN "A": "B" is copied, and it is not above
			// "D", so the result is "B".
			if (FWUtils.StringCompare( st_IN, st_MN ) <= 0 ) {
				// A copy happens only if the source length fits the output's maximumLength. The
				// terminating zero goes at index currentLength, which is at most maximumLength.
				if (MN.currentLength <= LIMIT_STRING.maximumLength) {
					if (MN.currentLength >= 0) {
						LIMIT_STRING.currentLength = MN.currentLength;
						Helper.Copy( st_LIMIT_STRING, st_MN, (uint)(MN.currentLength) );
						st_LIMIT_STRING[ MN.currentLength ] = 0; // set terminating 0
					} else {
						// A negative source length leaves the output as it was and records the
						// input-too-short codes.
						errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortQualifier;
						errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortIdentifier;
					}
				} else {
					// A source longer than the output capacity records the output-too-short codes
					// instead of copying.
					errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortQualifier;
					errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortIdentifier;
				}
			} else {
				if (IN.currentLength <= LIMIT_STRING.maximumLength) {
					if (IN.currentLength >= 0) {
						LIMIT_STRING.currentLength = IN.currentLength;
						Helper.Copy( st_LIMIT_STRING, st_IN, (uint)(IN.currentLength) );
						st_LIMIT_STRING[ IN.currentLength ] = 0; // set terminating 0
					} else {
						errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortQualifier;
						errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortIdentifier;
					}
				} else {
					errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortQualifier;
					errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortIdentifier;
				}
			}
			// Step two compares the buffer as step one left it with MX, so with reversed bounds MX
			// wins, as in the numeric versions. Codes set here overwrite any codes from step one.
			if ( FWUtils.StringCompare( st_LIMIT_STRING, st_MX ) > 0 ) {
				if (MX.currentLength <= LIMIT_STRING.maximumLength) {
					if (MX.currentLength >= 0) {
						LIMIT_STRING.currentLength = MX.currentLength;
						Helper.Copy( st_LIMIT_STRING, st_MX, (uint)(MX.currentLength) );
						st_LIMIT_STRING[ MX.currentLength ] = 0; // set terminating 0
					} else {
						errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortQualifier;
						errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortIdentifier;
					}
				} else {
					errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortQualifier;
					errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortIdentifier;
				}
			}
			
			// Any error leaves an empty, zero-terminated output instead of a partial copy, so
			// callers never see an unchecked length.
			if (errorID != 0) {
				LIMIT_STRING.currentLength = 0;
				*st_LIMIT_STRING = 0x00; /*  terminate the string*/
			}
		}
	}

	/// <summary>
	/// String less-than test that returns true only when IN1 sorts strictly before IN2 by
	/// FWUtils.StringCompare; equal strings give false.
	/// </summary>
	[FUNCTION("BOOL")]
	public class LT_STRING {

		public LT_STRING () {
		}
		[return : RETURN("BOOL")]
		public unsafe static bool __Process (
			[VAR_INPUT("STRING", true)] ref 
			System.Iec61131Lib.IecStringEx  IN1, 
			[VAR_INPUT("STRING",true)] ref 
			System.Iec61131Lib.IecStringEx  IN2) {
			bool IN1_LT_IN2 = false;
			if ( FWUtils.StringCompare( IN1.GetIecString(), IN2.GetIecString() ) < 0 ) {
				IN1_LT_IN2 = true;
			}
			return IN1_LT_IN2;
		}
	}
}
