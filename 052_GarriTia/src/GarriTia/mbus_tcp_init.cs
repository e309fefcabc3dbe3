/*
 * Declares the MBUS_TCP_INIT function block, which takes the same EN, Addr, Delay, MaxIQ, MaxAI,
 * MaxHold and ShmStart inputs as MBUS_RTU_INIT but has no Mode, Parity or Baud, and whose Port is
 * a DWORD.
 */
using System.Iec61131Lib;
using Eclr;

namespace GarriTia {
[FUNCTION_BLOCK, Native]
public class MBUS_TCP_INIT { 
	[VAR_INPUT("BOOL")]public bool  EN;
	[VAR_INPUT("BYTE")]public byte  Addr;
	[VAR_INPUT("WORD")]public short Delay;
	[VAR_INPUT("DWORD")]public int   Port;
	[VAR_INPUT("WORD")]public short MaxIQ;
	[VAR_INPUT("WORD")]public short MaxAI;
	[VAR_INPUT("WORD")]public short MaxHold;
    [VAR_INPUT("ANY")]public Any   ShmStart;
	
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
