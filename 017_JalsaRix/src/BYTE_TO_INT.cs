/*
 * Widens a BYTE to INT by implicit conversion; 0..255 lies well within INT, so values are
 * unchanged.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("INT", IsInline=true)]
	public static class BYTE_TO_INT
	{
		public static short __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		) 
		{
		    return IN;
		} 
		
        /// <summary>
        /// Always reports success, since no byte value can fall outside INT.
        /// </summary>
        public static bool __Process_ENO(
            out short OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {
            OUT = BYTE_TO_INT.__Process(IN);
            
            return true;
        }	
	}
}
