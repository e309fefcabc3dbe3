/*
 * Declares the CAN_PORT_CTRL function block: EN and a DWORD Speed held as uint go in, and Done and
 * Error come out.
 */
using System.Iec61131Lib;
using Eclr;

namespace GarriTia {
[FUNCTION_BLOCK, Native]
public class CAN_PORT_CTRL { 
	[VAR_INPUT("BOOL")]public bool  EN;
	[VAR_INPUT("DWORD")]public uint  Speed;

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
