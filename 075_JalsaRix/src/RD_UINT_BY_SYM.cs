/*
 * Reads the variable named by IN as a UINT into a ushort that starts at 0, returns it, and passes
 * PddRead's status back through ERR.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION("UINT")]
    public class RD_UINT_BY_SYM
    {
        public static unsafe ushort __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN,
                                       [VAR_INPUT("INT", true)] ref short ERR)
        {
            ushort var_ushort = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &var_ushort, 0, (UInt16)TypeId.UINT);
            return (var_ushort);
        }
    }
}
