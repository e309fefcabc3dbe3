/*
 * Converts a BOOL to SINT by branching, so the only possible results are 1 for true and 0 for
 * false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("SINT", IsInline=true)]
	public static class BOOL_TO_SINT
	{
		public static sbyte __Process(
		    [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
		) 
		{
		    sbyte OUT;
		       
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
        /// ENO is always true because both BOOL values fit the signed 8-bit SINT; OUT is taken from
        /// __Process.
        /// </summary>
        public static bool __Process_ENO(
            out sbyte OUT,
            [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
        ) 
        {
            OUT = BOOL_TO_SINT.__Process(IN);
            
            return true;
        }
    }
}
