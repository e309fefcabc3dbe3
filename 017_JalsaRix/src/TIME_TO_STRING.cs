/*
 * Formats a TIME value, held as an unsigned 32-bit count, into an IEC STRING according to FORMAT.
 * The text is written into the caller's string passed by reference. Both entry points hand the
 * helper the value's address and the TIME type code; the ENO variant also returns the helper's
 * success flag.
 */
using System;
using System.Iec61131Lib;
using Iec61131Lib = System.Iec61131Lib;

namespace JalsaRix
{
    [Iec61131Lib.FUNCTION("STRING")]
    public class TIME_TO_STRING
    {
        // default implementation
        public static unsafe void __Process(
                ref Iec61131Lib.IecStringEx TIME_TO_STRING,
                [Iec61131Lib.VAR_INPUT("TIME")] UInt32 IN,
                [Iec61131Lib.VAR_INPUT("STRING", true)] ref Iec61131Lib.IecStringEx FORMAT)
        {
            uint uIN = IN;
            FWUtils.ValueToString(ref TIME_TO_STRING, FWUtils.IecType.TIME, ref FORMAT, &uIN);
        }

        // default implementation with eNo
        public static unsafe bool __Process_ENO(
                ref Iec61131Lib.IecStringEx TIME_TO_STRING,
                [Iec61131Lib.VAR_INPUT("TIME")] UInt32 IN,
                [Iec61131Lib.VAR_INPUT("STRING", true)] ref Iec61131Lib.IecStringEx FORMAT)
        {
            bool bSuccess;
            uint uIN = IN;
            // The string is not reset here when bSuccess is false; it holds whatever the helper
            // wrote.
            FWUtils.ValueToString(out bSuccess, ref TIME_TO_STRING, FWUtils.IecType.TIME, ref FORMAT, &uIN);
            return bSuccess;
        }
    }
}
