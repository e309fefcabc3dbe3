/*
 * Narrows DINT to SINT via the low 8 bits, so 200 becomes -56 and 300 becomes 44.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("SINT", IsInline=true)]
	public static class DINT_TO_SINT
	{
		public static sbyte __Process(
		    [VAR_INPUT("DINT")] [NameVisible(false)] int IN
		) 
		{
            // Truncation in case of overflow
		    return (sbyte) IN;
		} 
		
        public static bool __Process_ENO(
            out sbyte OUT,
            [VAR_INPUT("DINT")] [NameVisible(false)] int IN
        ) 
        {
            // Truncation in case of overflow
		    OUT = (sbyte) IN;
		    
		    // ENO is true only for -128..127; OUT holds the truncated value regardless.
		    return ((IN <= 0x7F) && (IN >= -0x80));
        }		
    }
}
