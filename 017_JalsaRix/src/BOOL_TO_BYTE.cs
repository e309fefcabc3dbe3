/*
 * Converts a BOOL to BYTE by branching, so the only possible results are 1 for true and 0 for
 * false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("BYTE", IsInline=true)]
	public static class BOOL_TO_BYTE
	{
		public static byte __Process(
		    [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
		) 
		{
		    byte OUT;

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
        /// ENO is always true because every BOOL has an exact BYTE value; OUT is taken from
        /// __Process.
        /// </summary>
        public static bool __Process_ENO(
            out byte OUT,
            [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
        )
        {
            OUT = BOOL_TO_BYTE.__Process(IN);
            
            return true;
        }	
    }
}
