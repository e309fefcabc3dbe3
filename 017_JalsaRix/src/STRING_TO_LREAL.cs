/*
 * Parses an IEC STRING into a 64-bit LREAL double. The shared 64-bit parsing helper writes by
 * address into a local buffer that starts at 0.0.
 */
using System.Iec61131Lib;


namespace JalsaRix
{
    [FUNCTION("LREAL")]
    public class STRING_TO_LREAL
    {
        unsafe public static double __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN)
        {
            double OUT = 0.0;

            FWUtils.StringToValue64(&OUT, FWUtils.IecType.LREAL, ref IN);

            return OUT;
        }

        unsafe public static bool __Process_ENO(out double OUT, [VAR_INPUT("STRING", true)] ref IecStringEx IN)
        {
            bool retVal;
            double myOUT = 0.0;

            FWUtils.StringToValue64(out retVal, &myOUT, FWUtils.IecType.LREAL, ref IN);
            // On a failed parse OUT is set to 0.0 rather than to whatever the helper left in
            // myOUT, and ENO carries the helper's flag.
            if (retVal)
            {
                OUT = myOUT;
            }
            else
            {
                OUT = 0.0;
            }

            return retVal;
        }
    }
}
