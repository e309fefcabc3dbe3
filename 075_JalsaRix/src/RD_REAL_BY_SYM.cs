/*
 * Reads the variable named by IN as a REAL into a float that starts at 0, returns it, and passes
 * PddRead's status back through ERR.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION("REAL")]
    public class RD_REAL_BY_SYM
    {
        public static unsafe float __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN,
                                      [VAR_INPUT("INT", true)] ref short ERR)
        {
            float var_real = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &var_real, 0, (UInt16)TypeId.REAL);
            return (var_real);
        }
    }
}
