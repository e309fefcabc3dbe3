/*
 * Declares the MBUS_TCP_SLAVE function block with the same interface as MBUS_RTU_SLAVE: input EN,
 * outputs Done and Error.
 */
using System.Iec61131Lib;
using Eclr;

namespace GarriTia {
[FUNCTION_BLOCK, Native]
public class MBUS_TCP_SLAVE { 
	[VAR_INPUT("BOOL")]public bool  EN;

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
