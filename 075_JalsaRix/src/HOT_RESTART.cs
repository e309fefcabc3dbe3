/*
 * Requests a hot-start restart of the program whenever COND is true, and returns COND unchanged.
 */
using System.Iec61131Lib;
using Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION("BOOL")]
    public class HOT_RESTART
    {
        public static bool __Process([VAR_INPUT("BOOL")]bool COND) 
		{
            // Restart with start mode: hot
            if (COND == true) 
				Resource.RestartProcess(ProgramStartMode.HotStart);	
			
            return COND;
        }
    }
}
