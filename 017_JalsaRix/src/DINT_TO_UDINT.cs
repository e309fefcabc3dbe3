/*
 * Reinterprets DINT bits as UDINT, so nonnegative values are kept and -1 becomes 4294967295.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("UDINT", IsInline=true)]
	public static class DINT_TO_UDINT
	{
		public static uint __Process(
		    [VAR_INPUT("DINT")] [NameVisible(false)] int IN
		)
		{
		    return (uint)IN;
		} 
		
        public static bool __Process_ENO(
            out uint OUT,
            [VAR_INPUT("DINT")] [NameVisible(false)] int IN
        )
        {
            OUT = DINT_TO_UDINT.__Process(IN);
            
            // Negative inputs, the only ones whose value changes, make ENO false; OUT is still
            // set.
            return ( IN >= 0 );
        }
	}
}
