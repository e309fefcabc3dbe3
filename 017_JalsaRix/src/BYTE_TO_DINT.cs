/*
 * Widens a BYTE (0..255) to DINT by implicit conversion, so every value keeps its number, e.g. 200
 * stays 200.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("DINT", IsInline=true)]
	public static class BYTE_TO_DINT
	{
		public static int __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		) 
		{
		    return IN;
		} 
		
        /// <summary>
        /// Always reports success, since no byte value falls outside DINT.
        /// </summary>
        public static bool __Process_ENO(
            out int OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {
            OUT = BYTE_TO_DINT.__Process(IN);
            
            return true;
        }
	}
}
