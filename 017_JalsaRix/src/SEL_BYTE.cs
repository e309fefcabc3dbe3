/*
 * Returns IN1 when G is TRUE and IN0 when G is FALSE, for BYTE inputs; it is marked obsolete in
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
  [FUNCTION("BYTE")]
  [Obsolete("Please use SEL instead.")]
  public class SEL_BYTE
  {
    //------------------- IL - Method
    static public byte __Process([VAR_INPUT("BOOL")]bool G, [VAR_INPUT("BYTE")]byte IN0, [VAR_INPUT("BYTE")]byte IN1)
    { 
      byte retVal;
      // With G=TRUE, IN0=3 and IN1=7, the result is 7, and the value passes through unchanged.
      if (G)
        retVal = IN1;
      else
        retVal = IN0;
      return retVal;
    }
  }
}
