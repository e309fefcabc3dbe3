/*
 * Holds one static byte pointer, StringConstStart, shared program-wide.
 */
namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	
	public struct __Misc
    	{
    		public static unsafe byte* StringConstStart;
    	}
}
