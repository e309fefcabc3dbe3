/*
 * Converts a BYTE to LREAL implicitly; every value 0..255 is an exact double, e.g. 200 becomes
 * 200.0.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("LREAL", IsInline=true)]
	public static class BYTE_TO_LREAL
	{
		public static double __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		)
		{
            return IN;
        } 
        
        /// <summary>
        /// Always reports success, since no byte value loses precision as a double.
        /// </summary>
        public static bool __Process_ENO(
            out double OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {   
            OUT = BYTE_TO_LREAL.__Process(IN);
            
            return true;
        }	
	}
}
