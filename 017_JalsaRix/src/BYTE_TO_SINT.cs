/*
 * Reinterprets a BYTE as SINT by keeping its 8 bits as two's complement: 0..127 stay, 128..255
 * become negative, e.g. 200 becomes -56.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("SINT", IsInline=true)]
	public static class BYTE_TO_SINT
	{
		public static sbyte __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		) 
		{
		    return (sbyte)IN;
		}
		
        /// <summary>
        /// Returns true even when the value changed sign, such as 200 → -56.
        /// </summary>
        public static bool __Process_ENO(
            out sbyte OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {
            OUT = BYTE_TO_SINT.__Process(IN);
            
            return true;
        }	
    }
}
