/*
 * Converts a BYTE to REAL implicitly; every value 0..255 is an exact float, e.g. 255 becomes
 * 255.0.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("REAL", IsInline=true)]
	public static class BYTE_TO_REAL
	{
		public static float __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		)
		{
		    return IN;
		} 
		
        /// <summary>
        /// Always reports success, since no byte value loses precision as a float.
        /// </summary>
        public static bool __Process_ENO(
            out float OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {
            OUT = BYTE_TO_REAL.__Process(IN);
            
            return true;
        }	
	}
}
