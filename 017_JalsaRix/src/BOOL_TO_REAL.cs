/*
 * Converts a BOOL to REAL by branching, so the only possible results are 1.0 for true and 0.0 for
 * false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("REAL", IsInline=true)]
	public static class BOOL_TO_REAL
	{
		public static float __Process(
		    [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
		)
		{
		    float OUT;
		    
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
        /// ENO is always true because 0 and 1 are exact floats; OUT is taken from __Process,
        /// keeping both paths identical.
        /// </summary>
        public static bool __Process_ENO(
            out float OUT,
            [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
        )
        {
            OUT = BOOL_TO_REAL.__Process(IN);
            
            return true;
        }
    }
}
