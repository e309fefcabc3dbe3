/*
 * Reads the variable named by IN with the UDINT type id into a uint that starts at 0, and returns
 * it as the TIME result.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
	[FUNCTION("TIME")]
	public class RD_TIME_BY_SYM
	{
		public static unsafe uint __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN,
											[VAR_INPUT("INT", true)] ref short ERR)
		{
			uint var_uint = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &var_uint, 0, (UInt16)TypeId.UDINT);
			return (var_uint);
		}
	}
}
