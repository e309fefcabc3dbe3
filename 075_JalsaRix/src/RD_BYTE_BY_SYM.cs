/*
 * Reads the variable named by IN as a USINT into a byte that starts at 0, returns that byte, and
 * passes PddRead's status back through ERR.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION("BYTE")]
    public class RD_BYTE_BY_SYM
    {
        public static unsafe byte __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN,
                                     [VAR_INPUT("INT", true)] ref short ERR)
        {
            byte var_byte = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &var_byte, 0, (UInt16)TypeId.USINT);
            return (var_byte);
        }
    }
}
