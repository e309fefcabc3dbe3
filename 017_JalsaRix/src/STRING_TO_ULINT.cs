/*
 * Parses an IEC STRING into a 64-bit unsigned ULINT. The shared 64-bit parsing helper writes by
 * address into a local buffer that starts at 0.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("ULINT")]
    public class STRING_TO_ULINT
    {
        unsafe public static ulong __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN)
        {
            ulong OUT = 0;

            FWUtils.StringToValue64(&OUT, FWUtils.IecType.ULINT, ref IN);

            return OUT;
        }

        unsafe public static bool __Process_ENO(out ulong OUT, [VAR_INPUT("STRING", true)] ref IecStringEx IN)
        {
            bool retVal = true;
            ulong myOut = 0;

            // This path parses with the ULINT type,
            // so its accepted range matches __Process.
            FWUtils.StringToValue64(out retVal, &myOut, FWUtils.IecType.ULINT, ref IN);
            // OUT falls back to 0 whenever the helper reports failure, so a rejected string never
            // yields the buffer contents.
            OUT = retVal ? myOut : 0;

            return retVal;
        }
    }
}
