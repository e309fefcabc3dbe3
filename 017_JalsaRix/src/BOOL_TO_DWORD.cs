/*
 * Converts a BOOL to DWORD by branching, so the only possible results are 1 for true and 0 for
 * false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("DWORD", IsInline=true)]
	public static class BOOL_TO_DWORD
	{
		public static uint __Process(
		    [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
		)
		{
		    uint OUT;
		    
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
        /// ENO is always true because both BOOL values fit DWORD exactly; OUT is taken from
        /// __Process.
        /// </summary>
        public static bool __Process_ENO(
            out uint OUT,
            [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
        )
        {
            OUT = BOOL_TO_DWORD.__Process(IN);
            
            return true;
        }	
    }
}
