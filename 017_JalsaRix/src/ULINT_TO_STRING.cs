using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("STRING")]
	public class ULINT_TO_STRING
	{
		/// <summary>
		/// Formats IN through the shared 64-bit formatter; the local copy supplies an addressable
		/// value for the pointer.
		/// </summary>
		unsafe public static void __Process(ref IecStringEx ULINT_TO_STRING,
																				[VAR_INPUT("ULINT")] ulong IN,
																				[VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
		{
			ulong myIn = IN;

			FWUtils.ValueToString64(ref ULINT_TO_STRING, FWUtils.IecType.ULINT, ref FORMAT, &myIn);
		}

		unsafe public static bool __Process_ENO(ref IecStringEx ULINT_TO_STRING,
																						[VAR_INPUT("ULINT")] ulong IN,
																						[VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
		{
			ulong myIN = IN;
			bool retVal;

			// The formatter's flag is returned as ENO; the string is written in place through the
			// ref argument.
			FWUtils.ValueToString64(out retVal, ref ULINT_TO_STRING, FWUtils.IecType.ULINT, ref FORMAT, &myIN);
			return retVal;
		}
	}
}
