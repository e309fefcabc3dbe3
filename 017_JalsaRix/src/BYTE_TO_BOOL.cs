/*
 * Maps a BYTE to BOOL: any nonzero value, such as 1 or 200, gives true, and only 0 gives false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("BOOL", IsInline=true)]
	public static class BYTE_TO_BOOL
	{
		public static bool __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		) 
		{
		    return !(IN == 0);
        }
		
        /// <summary>
        /// Always reports success, since every byte value has a BOOL result.
        /// </summary>
        public static bool __Process_ENO(
            out bool OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        ) 
        {
            OUT = BYTE_TO_BOOL.__Process(IN);
            
            return true;
        }
    }
}
