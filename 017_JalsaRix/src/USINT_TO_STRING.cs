/*
 * Formats an 8-bit unsigned USINT into an IEC STRING according to FORMAT, with the result written
 * into the referenced string. The byte is handed to the shared helper by address together with the
 * USINT type code. The ENO variant gives back the helper's success flag, and the other variant
 * drops it.
 */
using System.Iec61131Lib;
using Iec61131Lib = System.Iec61131Lib;

namespace JalsaRix
{
    [Iec61131Lib.FUNCTION("STRING")]
    public class USINT_TO_STRING
    {
        // default implementation
        public static unsafe void __Process(
                ref Iec61131Lib.IecStringEx USINT_TO_STRING,
                [Iec61131Lib.VAR_INPUT("USINT")] byte IN,
                [Iec61131Lib.VAR_INPUT("STRING", true)] ref Iec61131Lib.IecStringEx FORMAT)
        {
            byte bIN = IN;
            FWUtils.ValueToString(ref USINT_TO_STRING, FWUtils.IecType.USINT, ref FORMAT, &bIN);
        }

        // default implementation with eNo
        public static unsafe bool __Process_ENO(
                ref Iec61131Lib.IecStringEx USINT_TO_STRING,
                [Iec61131Lib.VAR_INPUT("USINT")] byte IN,
                [Iec61131Lib.VAR_INPUT("STRING", true)] ref Iec61131Lib.IecStringEx FORMAT)
        {
            bool bSuccess;
            byte bIN = IN;
            FWUtils.ValueToString(out bSuccess,ref USINT_TO_STRING, FWUtils.IecType.USINT, ref FORMAT, &bIN);
            return bSuccess;
        }
    }
}
