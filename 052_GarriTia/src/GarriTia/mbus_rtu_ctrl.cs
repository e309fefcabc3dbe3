/*
 * Declares the MBUS_RTU_CTRL function block: EN, Baud, Mode, Parity, Port and Timeout go in, and
 * Done and Error come out.
 */
using System.Iec61131Lib;
using Eclr;

namespace GarriTia {
[FUNCTION_BLOCK, Native]
public class MBUS_RTU_CTRL { 
	[VAR_INPUT("BOOL")]public bool  EN;
	[VAR_INPUT("DWORD")]public int   Baud;
	[VAR_INPUT("BOOL")]public bool  Mode;
	[VAR_INPUT("BYTE")]public byte  Parity;
	[VAR_INPUT("BYTE")]public byte  Port;
	/// <summary>
	/// Timeout is a WORD held in a 16-bit short.
	/// </summary>
	[VAR_INPUT("WORD")]public short Timeout;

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
