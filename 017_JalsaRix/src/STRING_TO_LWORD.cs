/*
 * Parses an IEC STRING into a 64-bit unsigned LWORD. The shared 64-bit parsing helper writes by
 * address into a local buffer that starts at 0.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LWORD")]
    public class STRING_TO_LWORD
    {
        unsafe public static ulong __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN)
        {
            ulong OUT = 0;

            FWUtils.StringToValue64(&OUT, FWUtils.IecType.LWORD, ref IN);

            return OUT;
        }

        unsafe public static bool __Process_ENO(out ulong OUT, [VAR_INPUT("STRING", true)] ref IecStringEx IN)
        {
            ulong myOUT = 0;
            bool retVal;

            FWUtils.StringToValue64(out retVal, &myOUT, FWUtils.IecType.LWORD, ref IN);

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
