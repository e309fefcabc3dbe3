/*
 * Reads the variable named by IN as a SINT into an sbyte that starts at 0, returns it, and passes
 * PddRead's status back through ERR.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION("SINT")]
    public class RD_SINT_BY_SYM
    {
        public static unsafe sbyte __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN,
                                      [VAR_INPUT("INT", true)] ref short ERR)
        {
            sbyte var_sbyte = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &var_sbyte, 0, (UInt16)TypeId.SINT);
            return (var_sbyte);
        }
    }
}
