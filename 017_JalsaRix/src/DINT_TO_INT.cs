/*
 * Narrows DINT to INT by keeping the low 16 bits, e.g. 40000 becomes -25536.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("INT", IsInline=true)]
	public static class DINT_TO_INT
	{
		public static short __Process(
		    [VAR_INPUT("DINT")] [NameVisible(false)] int IN
		) 
		{
            // Truncation in case of overflow	
		    return (short) IN;
		} 
		
        public static bool __Process_ENO(
            out short OUT,
            [VAR_INPUT("DINT")] [NameVisible(false)] int IN
        )
        {
            // Truncation in case of overflow	
		    OUT = (short) IN;
		    
		    // ENO is true only inside -32768..32767, where the cast is exact; OUT is written
		    // either way.
		    return ((IN <= 0x7FFF) && (IN >= -0x8000));
        }	
    }
}
