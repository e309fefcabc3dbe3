/*
 * Parses an IEC STRING into a 64-bit signed LINT. The shared 64-bit parsing helper writes by
 * address into a local buffer that starts at 0.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LINT")]
    public class STRING_TO_LINT
    {
        unsafe public static long __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN)
        {
            long OUT = 0;

            FWUtils.StringToValue64(&OUT, FWUtils.IecType.LINT, ref IN);

            return OUT;
        }

        unsafe public static bool __Process_ENO(out long OUT, [VAR_INPUT("STRING", true)] ref IecStringEx IN)
        {
            bool retVal = true;
            long myOUT = 0;

            FWUtils.StringToValue64(out retVal, &myOUT, FWUtils.IecType.LINT, ref IN);

            // On a failed parse OUT is set to 0 rather than to whatever the helper left in myOUT,
            // and ENO carries the helper's flag.
            if (retVal)
            {
                OUT = myOUT;
            }
            else
            {
                OUT = 0;
			}
				
            return retVal;
        }
    }
}
