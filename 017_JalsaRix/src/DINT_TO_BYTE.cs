/*
 * Converts DINT to BYTE by keeping the low 8 bits, e.g. 300 → 44 and -1 → 255.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("BYTE", IsInline=true)]
	public static class DINT_TO_BYTE
	{
		public static byte __Process(
		    [VAR_INPUT("DINT")] [NameVisible(false)] int IN
		)
		{
		    // Truncation in case of overflow
		    return (byte)IN;
		} 
		
        public static bool __Process_ENO(
            out byte OUT,
            [VAR_INPUT("DINT")] [NameVisible(false)] int IN
        )
        {
            // ENO starts true and is cleared for any input outside 0..255; masking with 0xFF
            // yields the same byte as the plain cast in __Process.
            bool retOk = true;
            
            // Truncation in case of overflow
            byte dataReturn = (byte)(IN & 0xFF);
            
            if ((IN > 0xFF) || (IN < 0))
            {
                retOk = false;
            }
            
            OUT = dataReturn;
            
            return retOk;
        }
    }
}
