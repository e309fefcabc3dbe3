/*
 * Maps a DINT to BOOL: nonzero gives true and zero gives false, e.g. -5 → true; the ENO variant
 * reuses __Process and always succeeds.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("BOOL", IsInline=true)]
	public static class DINT_TO_BOOL
	{
		public static bool __Process(
		    [VAR_INPUT("DINT")] [NameVisible(false)] int IN
		) 
		{
		    return !(IN == 0);
        }
		
        public static bool __Process_ENO(
            out bool OUT,
            [VAR_INPUT("DINT")] [NameVisible(false)] int IN
        ) 
        {
            OUT = DINT_TO_BOOL.__Process(IN);
            
            return true;
        }
    }
}
