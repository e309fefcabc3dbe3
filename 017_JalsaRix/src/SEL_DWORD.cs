/*
 * Returns IN1 when G is TRUE and IN0 when G is FALSE, for DWORD inputs; it is marked obsolete in
 * favour of the generic SEL.
 */
using System;
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          SEL
         ******************************************************************************/
  [FUNCTION("DWORD")]
  [Obsolete("Please use SEL instead.")]
  public class SEL_DWORD
  {
    //------------------- IL - Method
    static public uint __Process([VAR_INPUT("BOOL")]bool G, [VAR_INPUT("DWORD")]uint IN0, [VAR_INPUT("DWORD")]uint IN1)
    {
      uint retVal;
      // With G=TRUE, IN0=0x0 and IN1=0xFFFF0000, the result is 0xFFFF0000, the selected input as
      // given.
      if (G)
		    retVal = IN1;
	  else
		  retVal = IN0;
      return retVal;
    }
  }
}
