/*
 * Formats a 64-bit LREAL double as an IEC STRING. It passes the address of a local copy of IN, the
 * LREAL type tag and the FORMAT string to the shared 64-bit formatting helper, which writes into
 * LREAL_TO_STRING.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("STRING")]
	public class LREAL_TO_STRING
	{
		unsafe public static void __Process(ref IecStringEx LREAL_TO_STRING,
																				[VAR_INPUT("LREAL")] double IN,
																				[VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
		{
			double myIn = IN;

			FWUtils.ValueToString64(ref LREAL_TO_STRING, FWUtils.IecType.LREAL, ref FORMAT, &myIn);
		}

		unsafe public static bool __Process_ENO(ref IecStringEx LREAL_TO_STRING,
																						[VAR_INPUT("LREAL")] double IN,
																						[VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
		{
			double myIN = IN;
			bool retVal;

			// The ENO variant hands the helper's success flag back to the caller through retVal.
			FWUtils.ValueToString64(out retVal, ref LREAL_TO_STRING, FWUtils.IecType.LREAL, ref FORMAT, &myIN);
			return retVal;
		}
	}
}
