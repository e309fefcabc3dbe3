/*
 * Formats a 16-bit unsigned UINT into an IEC STRING according to FORMAT, filling the string passed
 * by reference. Each entry point passes the helper a pointer to a local copy and the UINT type
 * code. The ENO variant reports conversion success through its return value, leaving the string as
 * the helper left it.
 */
using System;
using System.Iec61131Lib;
using Iec61131Lib = System.Iec61131Lib;

namespace JalsaRix
{
    [Iec61131Lib.FUNCTION("STRING")]
    public class UINT_TO_STRING
    {
        // default implementation
        public static unsafe void __Process(
                ref Iec61131Lib.IecStringEx UINT_TO_STRING,
                [Iec61131Lib.VAR_INPUT("UINT")] UInt16 IN,
                [Iec61131Lib.VAR_INPUT("STRING", true)] ref Iec61131Lib.IecStringEx FORMAT)
        {
            ushort uIN = IN;
            FWUtils.ValueToString(ref UINT_TO_STRING, FWUtils.IecType.UINT, ref FORMAT, &uIN);
        }

        // default implementation with eNo
        public static unsafe bool __Process_ENO(
                ref Iec61131Lib.IecStringEx UINT_TO_STRING,
                [Iec61131Lib.VAR_INPUT("UINT")] UInt16 IN,
                [Iec61131Lib.VAR_INPUT("STRING", true)] ref Iec61131Lib.IecStringEx FORMAT)
        {
            bool bSuccess;
            ushort uIN = IN;
            FWUtils.ValueToString(out bSuccess, ref UINT_TO_STRING, FWUtils.IecType.UINT, ref FORMAT, &uIN);
            return bSuccess;
        }
    }
}
