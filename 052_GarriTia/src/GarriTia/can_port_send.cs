/*
 * Declares the CAN_PORT_SEND function block: EN, Slave, Remote, Len and an ANY DataPtr go in, and
 * Done and Error come out.
 */
using System.Iec61131Lib;
using Eclr;

namespace GarriTia {
[FUNCTION_BLOCK, Native]
public class CAN_PORT_SEND { 
	[VAR_INPUT("BOOL")]public bool  EN;
	[VAR_INPUT("DWORD")]public uint  Slave;
	[VAR_INPUT("BOOL")]public bool  Remote;
	/// <summary>
	/// Len is a BYTE, so it cannot exceed 255.
	/// </summary>
	[VAR_INPUT("BYTE")]public byte  Len;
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
