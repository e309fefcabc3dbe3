/*
 * Widens a BYTE to DWORD by implicit conversion; the upper 24 bits are zero, e.g. 255 stays 255.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("DWORD", IsInline=true)]
	public static class BYTE_TO_DWORD
	{
		public static uint __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		)
		{
		    return IN;
		} 
		
        /// <summary>
        /// Always reports success, since every byte fits DWORD unchanged.
        /// </summary>
        public static bool __Process_ENO(
            out uint OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {
            OUT = BYTE_TO_DWORD.__Process(IN);
            
            return true;
        }	
	}
}
