/*
 * Declares the MBUS_TCP_MSG function block, which has the same inputs as MBUS_RTU_MSG except that
 * a DWORD FD takes the place of the BYTE Port; Done and Error are its outputs.
 */
using System.Iec61131Lib;
using Eclr;

namespace GarriTia {
[FUNCTION_BLOCK, Native]
public class MBUS_TCP_MSG { 
	[VAR_INPUT("BOOL")]public bool  EN;
	[VAR_INPUT("BOOL")]public bool  First;
	/// <summary>
	/// Same int type as the FD output of MBUS_TCP_CTRL.
	/// </summary>
	[VAR_INPUT("DWORD")]public int   FD;
	[VAR_INPUT("BYTE")]public byte  Slave;
	[VAR_INPUT("BOOL")]public bool 	RW;
	[VAR_INPUT("DWORD")]public int   Addr;
	[VAR_INPUT("INT")]public short Count;
	[VAR_INPUT("ANY")]public Any   DataPtr;

	[VAR_OUTPUT("BOOL")]public bool Done;
	[VAR_OUTPUT("BYTE")]public byte Error;

	public void __Init()
	{
	}

	public void __Process()
	{
	}
}

}
