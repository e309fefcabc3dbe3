/*
 * Converts a BOOL to LWORD by branching, so the only possible results are 1 for true and 0 for
 * false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("LWORD", IsInline=true)]
	public static class BOOL_TO_LWORD
	{
		public static ulong __Process(
		    [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
		)
		{
		    ulong OUT;
		    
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
        /// ENO is always true because both BOOL values fit the 64-bit LWORD exactly; OUT is taken
        /// from __Process.
        /// </summary>
        public static bool __Process_ENO(
            out ulong OUT,
            [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
        )
        {
            OUT = BOOL_TO_LWORD.__Process(IN);
            
            return true;
        }
    }
}
