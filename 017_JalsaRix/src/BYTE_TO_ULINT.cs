/*
 * Widens a BYTE to ULINT by implicit conversion, so 0..255 keep their value.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("ULINT", IsInline=true)]
	public static class BYTE_TO_ULINT
	{
		public static ulong __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		)
		{
		    return IN;
		}
		
        /// <summary>
        /// Always reports success, since every byte value fits ULINT unchanged.
        /// </summary>
        public static bool __Process_ENO(
            out ulong OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {
            OUT = BYTE_TO_ULINT.__Process(IN);
            
            return true;
        }
	}
}
