/*
 * Sign-extends a DINT into the 64-bit LWORD, so -1 becomes 18446744073709551615 rather than
 * 4294967295; ENO always reports success.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("LWORD", IsInline=true)]
	public static class DINT_TO_LWORD
	{
		public static ulong __Process(
		    [VAR_INPUT("DINT")] [NameVisible(false)] int IN
		)
		{
            return (ulong)(IN);
		} 
		
        public static bool __Process_ENO(
            out ulong OUT,
            [VAR_INPUT("DINT")] [NameVisible(false)] int IN
        )
        {
            OUT = DINT_TO_LWORD.__Process(IN);
            
            return true;
        }	
    }
}
