/*
 * Converts DINT to LREAL; double's 53-bit significand holds every 32-bit integer exactly, so ENO
 * always reports success.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("LREAL", IsInline=true)]
	public static class DINT_TO_LREAL
	{
		public static double __Process(
		    [VAR_INPUT("DINT")] [NameVisible(false)] int IN
		)
		{
		    return IN;
		} 

        public static bool __Process_ENO(
            out double OUT,
            [VAR_INPUT("DINT")] [NameVisible(false)] int IN
        )
        {   
            OUT = DINT_TO_LREAL.__Process(IN);
            
            return true;
        }	
	}
}
