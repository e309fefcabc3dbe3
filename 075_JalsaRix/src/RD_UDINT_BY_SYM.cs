/*
 * Reads the variable named by IN as a UDINT into a uint that starts at 0, returns it, and passes
 * PddRead's status back through ERR.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
	[FUNCTION("UDINT")]
	public class RD_UDINT_BY_SYM
	{
		public static unsafe uint __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN,
											[VAR_INPUT("INT", true)] ref short ERR)
		{
			uint var_udint = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &var_udint, 0, (UInt16)TypeId.UDINT);
			return (var_udint);
		}
	}
}
