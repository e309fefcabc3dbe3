/*
 * Converts a BOOL to LREAL by branching, so the only possible results are 1.0 for true and 0.0 for
 * false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("LREAL", IsInline=true)]
	public static class BOOL_TO_LREAL
	{
		public static double __Process(
		    [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
		)
		{
		    double OUT;

            if (IN)
		    {
		        OUT = 1;
		    }
		    else
		    {
		        OUT = 0;
		    }
		    
            return OUT;
		} 
		
        /// <summary>
        /// ENO is always true because 0 and 1 are exact doubles; OUT is taken from __Process.
        /// </summary>
        public static bool __Process_ENO(
            out double OUT,
            [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
        )
        {
            OUT = BOOL_TO_LREAL.__Process(IN);
            
            return true;
        }
	}
}
