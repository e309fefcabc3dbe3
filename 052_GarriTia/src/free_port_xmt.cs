/*
 * Declares the FREE_PORT_XMT function block: EN, Port, FD, Count and an ANY DataPtr go in, and
 * Done and Error come out.
 */
using System.Iec61131Lib;
using Eclr;

[FUNCTION_BLOCK, Native]
public class FREE_PORT_XMT { 
	[VAR_INPUT("BOOL")]public bool EN;
	[VAR_INPUT("BYTE")]public byte Port;
	[VAR_INPUT("DINT")]public int  FD;
	/// <summary>
	/// Count is a BYTE, so it cannot exceed 255.
	/// </summary>
	[VAR_INPUT("BYTE")]public byte Count;
	[VAR_INPUT("ANY")]public Any  DataPtr;

	[VAR_OUTPUT("BOOL")]public bool Done;
	[VAR_OUTPUT("BYTE")]public byte Error;

	public void __Init()
	{
	}

	public void __Process()
	{
	}
}
