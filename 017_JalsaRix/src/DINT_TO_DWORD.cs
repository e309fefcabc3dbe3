/*
 * Reinterprets a DINT's 32 bits as DWORD, so -1 becomes 4294967295 and nonnegative values stay
 * unchanged; the ENO variant reports success for every input.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("DWORD", IsInline=true)]
	public static class DINT_TO_DWORD
	{
		public static uint __Process(
		    [VAR_INPUT("DINT")] [NameVisible(false)] int IN
		)
		{
            return (uint)(IN);
		} 
		
        public static bool __Process_ENO(
            out uint OUT,
            [VAR_INPUT("DINT")] [NameVisible(false)] int IN
        )
        {
            OUT = DINT_TO_DWORD.__Process(IN);
            
            return true;
        }
	}
}
