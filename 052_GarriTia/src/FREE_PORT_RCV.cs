/*
 * Declares the FREE_PORT_RCV function block's interface: attributes map each public field to an
 * IEC type and mark it as an input or an output.
 */
using System.Iec61131Lib;
using Eclr;

[FUNCTION_BLOCK, Native]
public class FREE_PORT_RCV { 
	[VAR_INPUT("BOOL")]public bool EN;
	[VAR_INPUT("BYTE")]public byte Port;
	/// <summary>
	/// Same DINT type as the FD output of FREE_PORT_INIT.
	/// </summary>
	[VAR_INPUT("DINT")]public int  FD;
	[VAR_INPUT("BOOL")]public bool Clean;
	[VAR_INPUT("DWORD")]public uint Timeout;
	[VAR_INPUT("BYTE")]public byte MaxRcv;
	[VAR_INPUT("ANY")]public Any  DataPtr;

	[VAR_OUTPUT("BOOL")]public bool Done;
	[VAR_OUTPUT("BYTE")]public byte Status;
	[VAR_OUTPUT("BYTE")]public byte RcvCnt;

	public void __Init()
	{
	}

	public void __Process()
	{
	}
}
