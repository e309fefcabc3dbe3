/*
 * Widens a BYTE to 64-bit LWORD by implicit conversion, filling the upper bits with zero.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("LWORD", IsInline=true)]
	public static class BYTE_TO_LWORD
	{
		public static ulong __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		)
		{
		    return IN;
		} 
		
        /// <summary>
        /// Always reports success, since every byte value fits LWORD unchanged.
        /// </summary>
        public static bool __Process_ENO(
            out ulong OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {
            OUT = BYTE_TO_LWORD.__Process(IN);
            
            return true;
        }
    }
}
