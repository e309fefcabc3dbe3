/*
 * Parses an IEC STRING into a 16-bit WORD through the shared conversion helper, which writes the
 * parsed value through a pointer to a local. The ENO variant also returns the helper's success
 * flag.
 */
using System;
using Iec61131Lib = System.Iec61131Lib;

namespace JalsaRix
{
    [Iec61131Lib.FUNCTION("WORD")]
    public class STRING_TO_WORD
    {
        // default implementation
        public static unsafe UInt16 __Process([Iec61131Lib.VAR_INPUT("STRING", true)] ref Iec61131Lib.IecStringEx IN)
        {
            UInt16 UOUT=0;
            FWUtils.StringToValue(&UOUT, FWUtils.IecType.WORD, ref IN);
            return UOUT;
        }

        public static unsafe bool __Process_ENO(
                out UInt16 OUT, 
                [Iec61131Lib.VAR_INPUT("STRING", true)] ref Iec61131Lib.IecStringEx IN)
        {
            UInt16 UOUT=0;
            bool bSuccess;
            FWUtils.StringToValue(out bSuccess, &UOUT, FWUtils.IecType.WORD, ref IN);
            // On failure OUT is forced to 0, so whatever the helper left in the local never
            // reaches the caller.
            if(bSuccess)
                OUT = UOUT;
            else
                OUT = 0;

            return bSuccess;
            
        }
    }
}
