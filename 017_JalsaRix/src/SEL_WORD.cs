/*
 * Returns IN1 when G is TRUE and IN0 when G is FALSE, for WORD inputs; it is marked obsolete in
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
  [FUNCTION("WORD")]
  [Obsolete("Please use SEL instead.")]
  public class SEL_WORD
  {
    //------------------- IL - Method
    static public ushort __Process([VAR_INPUT("BOOL")]bool G, [VAR_INPUT("WORD")]ushort IN0, [VAR_INPUT("WORD")]ushort IN1)
    {
      ushort retVal;
      // With G=FALSE, IN0=0x00FF and IN1=0xFF00, the result is 0x00FF, unchanged from IN0.
      if (G)
		    retVal = IN1;
      else
		    retVal = IN0;
      return retVal;
    }
  }
}
