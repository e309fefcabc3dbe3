/*
 * Reads the variable named by IN as an INT into a short that starts at 0, returns it, and passes
 * PddRead's status back through ERR.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION("INT")]
    public class RD_INT_BY_SYM
    {
        public static unsafe short __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN,
                                      [VAR_INPUT("INT", true)] ref short ERR)
        {
            short var_short = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &var_short, 0, (UInt16)TypeId.INT);
            return (var_short);
        }
    }
}
