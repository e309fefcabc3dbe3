/*
 * Widens a BYTE to WORD by implicit conversion, with the upper 8 bits zero.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("WORD", IsInline=true)]
	public static class BYTE_TO_WORD
	{
		public static ushort __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		)
		{
		    return IN;
		} 
		
        /// <summary>
        /// Always reports success, since every byte value fits WORD unchanged.
        /// </summary>
        public static bool __Process_ENO(
            out ushort OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {
            OUT = BYTE_TO_WORD.__Process(IN);
            
            return true;
        }	
	}
}
