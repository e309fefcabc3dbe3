/*
 * Declares the CAN_PORT_RCV function block: EN and Slave are inputs, and Done, Error, Remote and
 * Len are outputs.
 */
using System.Iec61131Lib;
using Eclr;

namespace GarriTia {
[FUNCTION_BLOCK, Native]
public class CAN_PORT_RCV { 
	[VAR_INPUT("BOOL")]public bool  EN;
	[VAR_INPUT("DWORD")]public uint  Slave;
    [VAR_OUTPUT("BOOL")]public bool Done;
	[VAR_OUTPUT("BYTE")]public byte Error;
	[VAR_OUTPUT("BOOL")]public bool Remote;
	[VAR_OUTPUT("BYTE")]public byte Len;
    /// <summary>
    /// DataPtr is VAR_IN_OUT here, while CAN_PORT_SEND takes its DataPtr as a plain input.
    /// </summary>
    [VAR_IN_OUT("ANY")]public Any  DataPtr;

	public void __Init()
	{
	}

	public void __Process()
	{
	}
}

}
