/*
 * Widens a BYTE to LINT by implicit conversion, keeping every value, e.g. 255 stays 255.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("LINT", IsInline=true)]
	public static class BYTE_TO_LINT
	{
		public static long __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		)
		{
		    return IN;
		} 
		
        /// <summary>
        /// Always reports success, since every byte value fits LINT unchanged.
        /// </summary>
        public static bool __Process_ENO(
            out long OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {
            OUT = BYTE_TO_LINT.__Process(IN);
            
            return true;
        }	
    }
}
