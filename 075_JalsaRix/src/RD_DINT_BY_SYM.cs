/*
 * Reads the variable named by IN as a DINT into an int that starts at 0, returns it, and passes
 * PddRead's status back through ERR.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION("DINT")]
    public class RD_DINT_BY_SYM
    {
        public static unsafe int __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN,
                                    [VAR_INPUT("INT", true)] ref short ERR)
        {
            int var_dint = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &var_dint, 0, (UInt16)TypeId.DINT);
            return (var_dint);
        }
    }
}
