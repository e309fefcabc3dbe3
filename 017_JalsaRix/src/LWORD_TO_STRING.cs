/*
 * Formats a 64-bit unsigned LWORD as an IEC STRING. It passes the address of a local copy of IN,
 * the LWORD type tag and the FORMAT string to the shared 64-bit formatting helper, which writes
 * into LWORD_TO_STRING.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("STRING")]
	public class LWORD_TO_STRING
	{
		unsafe public static void __Process(ref IecStringEx LWORD_TO_STRING,
																				[VAR_INPUT("LWORD")] ulong IN,
																				[VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
		{
			ulong myIn = IN;

			FWUtils.ValueToString64(ref LWORD_TO_STRING, FWUtils.IecType.LWORD, ref FORMAT, &myIn);
		}

		unsafe public static bool __Process_ENO(ref IecStringEx LWORD_TO_STRING,
																						[VAR_INPUT("LWORD")] ulong IN,
																						[VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
		{
			ulong myIN = IN;
			bool retVal;

			// The ENO variant hands the helper's success flag back to the caller through retVal.
			FWUtils.ValueToString64(out retVal, ref LWORD_TO_STRING, FWUtils.IecType.LWORD, ref FORMAT, &myIN);
			return retVal;
		}
	}
}
