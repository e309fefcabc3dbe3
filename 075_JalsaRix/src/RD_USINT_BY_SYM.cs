/*
 * Reads the variable named by IN as a USINT into a byte that starts at 0, returns it, and passes
 * PddRead's status back through ERR.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION("USINT")]
    public class RD_USINT_BY_SYM
    {
        public static unsafe byte __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN,
                                     [VAR_INPUT("INT", true)] ref short ERR)
        {
            byte var_usint = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &var_usint, 0, (UInt16)TypeId.USINT);
            return (var_usint);
        }
    }
}
