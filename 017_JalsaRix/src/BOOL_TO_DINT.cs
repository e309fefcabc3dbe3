/*
 * Converts a BOOL to DINT by branching, so the only possible results are 1 for true and 0 for
 * false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("DINT", IsInline=true)]
	public static class BOOL_TO_DINT
	{
		public static int __Process(
		    [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
		)
		{
		    int OUT;
		       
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
        /// ENO is always true because both BOOL values fit DINT exactly; OUT is taken from
        /// __Process.
        /// </summary>
        public static bool __Process_ENO(
            out int OUT,
            [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
        )
        {
            OUT = BOOL_TO_DINT.__Process(IN);
            
            return true;
        }
    }
}
