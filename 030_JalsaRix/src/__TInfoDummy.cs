/*
 * Declares thirty-one 128-byte M1 areas on a single class: one at 0x1408, then one every 0x80 from
 * 0x1488 to 0x2308. In decimal these run from 5128 to 8968, which are the AT locations of
 * PLC_TASK_2 through PLC_TASK_32. __DataAreas keeps the one pointer that this class's GetMemPtr
 * yields.
 */
namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	using System.Iec61131Lib;
	
	[AT_M1(0x1488, 128)]
	[AT_M1(0x1508, 128)]
	[AT_M1(0x1588, 128)]
	[AT_M1(0x1608, 128)]
	[AT_M1(0x1688, 128)]
	[AT_M1(0x1708, 128)]
	[AT_M1(0x1788, 128)]
	[AT_M1(0x1808, 128)]
	[AT_M1(0x1888, 128)]
	[AT_M1(0x1908, 128)]
	[AT_M1(0x1988, 128)]
	[AT_M1(0x1a08, 128)]
	[AT_M1(0x1a88, 128)]
	[AT_M1(0x1b08, 128)]
	[AT_M1(0x1b88, 128)]
	[AT_M1(0x1c08, 128)]
	[AT_M1(0x1c88, 128)]
	[AT_M1(0x1d08, 128)]
	[AT_M1(0x1d88, 128)]
	[AT_M1(0x1e08, 128)]
	[AT_M1(0x1e88, 128)]
	[AT_M1(0x1f08, 128)]
	[AT_M1(0x1f88, 128)]
	[AT_M1(0x2008, 128)]
	[AT_M1(0x2088, 128)]
	[AT_M1(0x2108, 128)]
	[AT_M1(0x2188, 128)]
	[AT_M1(0x2208, 128)]
	[AT_M1(0x2288, 128)]
	[AT_M1(0x2308, 128)]
	[AT_M1(0x1408, 128)]
	public class __TInfoDummy // (5128, 128)
	{
	    public static TInfo TI;

	    /// <summary>
	    /// The runtime supplies the pointer to this M1 area; the body only returns null.
	    /// </summary>
	    public static unsafe void* GetMemPtr()
	    {
	        return null;
	    }
	}
}
