/*
 * Converts a BOOL to INT by branching, so the only possible results are 1 for true and 0 for
 * false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("INT", IsInline=true)]
	public static class BOOL_TO_INT
	{
		public static short __Process(
		    [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
		)
		{
		    short OUT;
		    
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
        /// ENO is always true because both BOOL values fit INT exactly; OUT is taken from
        /// __Process.
        /// </summary>
        public static bool __Process_ENO(
            out short OUT,
            [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
        )
        {   
		    OUT = BOOL_TO_INT.__Process(IN);
		    
            return true;
        }
    }
}
