/*
 * Declares the MBUS_RTU_INIT function block: Mode, Addr, Parity, Port, Baud, a ShmStart reference,
 * a Delay and three WORD limits go in, and Done and Error come out.
 */
using System.Iec61131Lib;
using Eclr;

namespace GarriTia {
[FUNCTION_BLOCK, Native]
public class MBUS_RTU_INIT { 
	[VAR_INPUT("BOOL")]public bool  EN;
	/// <summary>
	/// Mode is a BYTE here, whereas MBUS_RTU_CTRL takes its Mode as a BOOL.
	/// </summary>
	[VAR_INPUT("BYTE")]public byte  Mode;
	[VAR_INPUT("BYTE")]public byte  Addr;
	[VAR_INPUT("BYTE")]public byte  Parity;
	[VAR_INPUT("BYTE")]public byte  Port;
	[VAR_INPUT("DWORD")]public int   Baud;
    /// <summary>
    /// Typed ANY, so a variable of any type can be bound to it.
    /// </summary>
    [VAR_INPUT("ANY")]public Any   ShmStart;
	[VAR_INPUT("WORD")]public short Delay;
	[VAR_INPUT("WORD")]public short MaxIQ;
	[VAR_INPUT("WORD")]public short MaxAI;
	[VAR_INPUT("WORD")]public short MaxHold;
	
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
