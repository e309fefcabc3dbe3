/*
 * Formats a 64-bit signed LINT as an IEC STRING. It passes the address of a local copy of IN, the
 * LINT type tag and the FORMAT string to the shared 64-bit formatting helper, which writes the
 * result into LINT_TO_STRING.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("STRING")]
	public class LINT_TO_STRING
	{
		unsafe public static void __Process(ref IecStringEx LINT_TO_STRING,
																				[VAR_INPUT("LINT")] long IN,
																				[VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
		{
			long myIn = IN;

			FWUtils.ValueToString64(ref LINT_TO_STRING, FWUtils.IecType.LINT, ref FORMAT, &myIn);
		}

		unsafe public static bool __Process_ENO(ref IecStringEx LINT_TO_STRING,
																						[VAR_INPUT("LINT")] long IN,
																						[VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
		{
			long myIN = IN;
			bool retVal;

			// The ENO variant hands the helper's success flag back to the caller instead of
			// dropping it.
			FWUtils.ValueToString64(out retVal, ref LINT_TO_STRING, FWUtils.IecType.LINT, ref FORMAT, &myIN);
			return retVal;
		}
	}
}
