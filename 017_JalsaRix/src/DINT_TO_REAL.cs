/*
 * Converts DINT to REAL implicitly; beyond ±2^24 float rounds, e.g. 16777217 becomes 16777216.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("REAL", IsInline=true)]
	public static class DINT_TO_REAL
	{
		public static float __Process(
		    [VAR_INPUT("DINT")] [NameVisible(false)] int IN
		)
		{
		    return IN;
		} 
		
        public static bool __Process_ENO(
            out float OUT,
            [VAR_INPUT("DINT")] [NameVisible(false)] int IN
        )
        {
            OUT = DINT_TO_REAL.__Process(IN);

		    // ENO is true only within ±FLOAT.LIMIT_IEC_559_INT, where every integer converts
		    // exactly.
		    return ((IN >= -FLOAT.LIMIT_IEC_559_INT) && (IN <= FLOAT.LIMIT_IEC_559_INT));
        }
    }
}
