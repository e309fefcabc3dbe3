/*
 * Widens DINT to LINT with no loss of value; the ENO variant delegates to __Process and always
 * returns true.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("LINT", IsInline=true)]
	public static class DINT_TO_LINT
	{
		public static long __Process(
		    [VAR_INPUT("DINT")] [NameVisible(false)] int IN
		)
		{
		    return IN;
		} 
		
        public static bool __Process_ENO(
            out long OUT,
            [VAR_INPUT("DINT")] [NameVisible(false)] int IN
        )
        {
            OUT = DINT_TO_LINT.__Process(IN);
            
            return true;
        }	
	}
}
