/*
 * Converts a BOOL to UINT by branching, so the only possible results are 1 for true and 0 for
 * false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("UINT", IsInline=true)]
	public static class BOOL_TO_UINT
	{
		public static ushort __Process(
		    [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
		) 
		{
		    ushort OUT;
		    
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
        /// ENO is always true because both BOOL values fit the 16-bit UINT exactly; OUT is taken
        /// from __Process.
        /// </summary>
        public static bool __Process_ENO(
            out ushort OUT,
            [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN
        )
        {
            OUT = BOOL_TO_UINT.__Process(IN);
            
            return true;
        }
    }
}
