/*
 * Declares the MBUS_TCP_CTRL function block: EN, four BYTE inputs IP1 to IP4, a Port and a Timeout
 * go in, and Done, Error and FD come out.
 */
using System.Iec61131Lib;
using Eclr;

namespace GarriTia {
[FUNCTION_BLOCK, Native]
public class MBUS_TCP_CTRL { 
	[VAR_INPUT("BOOL")]public bool  EN;
	/// <summary>
	/// Each of IP1 to IP4 is one byte, ranging from 0 to 255.
	/// </summary>
	[VAR_INPUT("BYTE")]public byte  IP1;
	[VAR_INPUT("BYTE")]public byte  IP2;
	[VAR_INPUT("BYTE")]public byte  IP3;
	[VAR_INPUT("BYTE")]public byte  IP4;
	[VAR_INPUT("DWORD")]public int   Port;
	[VAR_INPUT("WORD")]public short Timeout;

    [VAR_OUTPUT("BOOL")]public bool Done;
	[VAR_OUTPUT("BYTE")]public byte Error;
	/// <summary>
	/// Same int type as the FD input of MBUS_TCP_MSG.
	/// </summary>
	[VAR_OUTPUT("DWORD")]public int  FD;

	public void __Init()
	{
	}

	public void __Process()
	{
	}
}

}
