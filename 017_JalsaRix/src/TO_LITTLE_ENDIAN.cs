/*
 * Copies an ANY value into the result in little-endian byte order. It asks SwapByteOrder to
 * reverse the bytes only when the host is big-endian.
 */
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix
{
    /// <summary>
    /// Changes from big to little endian.
    /// </summary>
    [FUNCTION("ANY")]
    public class TO_LITTLE_ENDIAN
    {
		/// <param name="TO_LITTLE_ENDIAN">toLittleEndian</param>
		/// <param name="IN">in</param>
        static public void __Process(ref Any TO_LITTLE_ENDIAN, 
                                     [VAR_INPUT("ANY", true)] ref Any IN)
        {
            // The plain variant drops the success flag returned by the ENO variant.
            __Process_ENO(ref TO_LITTLE_ENDIAN, ref IN);
        }

		/// <param name="TO_LITTLE_ENDIAN">toLittleEndian</param>
		/// <param name="IN">in</param>
        static public bool __Process_ENO(ref Any TO_LITTLE_ENDIAN, 
                                         [VAR_INPUT("ANY", true)] ref Any IN)
		{
			bool retVal = true;

            // On a little-endian host bSwap is FALSE, so the value is copied without swapping.
            bool bSwap = !Helper.IsLittleEndian();
			retVal = Utilities.SwapByteOrder.Swap(bSwap, ref IN, ref TO_LITTLE_ENDIAN);

			return retVal;
		}
    }
}
