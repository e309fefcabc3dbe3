namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	using System.Iec61131Lib;
	
	/// <summary>
	/// 0x1388 is 5000, matching the PLC_TASK_1 location in ResGlobalVars.
	/// </summary>
	[AT_M1(0x1388, 128)]
	public class __TInfo0 // (5000, 128)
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
