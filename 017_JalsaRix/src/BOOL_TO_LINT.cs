/*
 * Converts a BOOL to LINT by branching, so the only possible results are 1 for true and 0 for
 * false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("LINT", IsInline=true)]
	public static class BOOL_TO_LINT
	{
		public static long __Process(
		    [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
		)
        {
		    long OUT;
		    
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
        /// ENO is always true because both BOOL values fit LINT exactly; OUT is taken from
        /// __Process.
        /// </summary>
        public static bool __Process_ENO(
            out long OUT,
            [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
        )
        {
            OUT = BOOL_TO_LINT.__Process(IN);
            
		    return true;
        }
	}
}
