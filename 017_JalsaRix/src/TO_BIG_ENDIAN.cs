/*
 * Copies an ANY value into the result in big-endian byte order. It asks SwapByteOrder to reverse
 * the bytes only when the host is little-endian.
 */
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix
{
    /// <summary>
    /// Changes from little to big endian.
    /// </summary>
    [FUNCTION("ANY")]
    public class TO_BIG_ENDIAN
    {
		/// <param name="TO_BIG_ENDIAN">toBigEndian</param>
		/// <param name="IN">in</param>
        static public void __Process(ref Any TO_BIG_ENDIAN, 
                                     [VAR_INPUT("ANY", true)] ref Any IN)
        {
            // The plain variant drops the success flag returned by the ENO variant.
            __Process_ENO(ref TO_BIG_ENDIAN, ref IN);
        }

		/// <param name="TO_BIG_ENDIAN">toBigEndian</param>
		/// <param name="IN">in</param>
        static public bool __Process_ENO(ref Any TO_BIG_ENDIAN, 
                                         [VAR_INPUT("ANY", true)] ref Any IN)
		{
			bool retVal = true;

            // On a big-endian host bSwap is FALSE, so the value is copied without swapping.
            bool bSwap = Helper.IsLittleEndian();
			retVal = Utilities.SwapByteOrder.Swap(bSwap, ref IN, ref TO_BIG_ENDIAN);

			return retVal;
		}
    }
}
