/*
 * Widens a BYTE to UINT by implicit conversion, so 0..255 keep their value.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("UINT", IsInline=true)]
	public static class BYTE_TO_UINT
	{
		public static ushort __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		) 
		{
		    return IN;
		}
		
        /// <summary>
        /// Always reports success, since every byte value fits the 16-bit UINT.
        /// </summary>
        public static bool __Process_ENO(
            out ushort OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        ) 
        {
            OUT = BYTE_TO_UINT.__Process(IN);
            
            return true;
        }
    }
}
