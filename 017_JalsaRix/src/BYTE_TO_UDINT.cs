/*
 * Widens a BYTE to UDINT by implicit conversion, so 0..255 keep their value.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("UDINT", IsInline=true)]
	public static class BYTE_TO_UDINT
	{
		public static uint __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		)
		{
		    return IN;
		} 
		
        /// <summary>
        /// Always reports success, since every byte value fits UDINT unchanged.
        /// </summary>
        public static bool __Process_ENO(
            out uint OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {
            OUT = BYTE_TO_UDINT.__Process(IN);
            
            return true;
        }
	}
}
