/*
 * Declares the FREE_PORT_INIT function block: EN, Mode, Baud, DataLen, Parity, Stop and Port go
 * in, and Done, FD and Error come out.
 */
using System.Iec61131Lib;
using Eclr;

[FUNCTION_BLOCK, Native]
public class FREE_PORT_INIT { 
	[VAR_INPUT("BOOL")]public bool EN;
	[VAR_INPUT("BYTE")]public byte Mode;
	[VAR_INPUT("DWORD")]public int Baud;
	[VAR_INPUT("BYTE")]public byte DataLen;
	[VAR_INPUT("BYTE")]public byte Parity;
	[VAR_INPUT("BYTE")]public byte Stop;
	[VAR_INPUT("BYTE")]public byte Port;

	[VAR_OUTPUT("BOOL")]public bool Done;
	/// <summary>
	/// DINT, the type that FREE_PORT_XMT and FREE_PORT_RCV take as their FD input.
	/// </summary>
	[VAR_OUTPUT("DINT")]public int  FD;
	[VAR_OUTPUT("BYTE")]public byte Error;

	public void __Init()
	{
	}

	public void __Process()
	{
	}
}
