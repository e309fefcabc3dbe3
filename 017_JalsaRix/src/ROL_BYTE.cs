/*
 * Rotates a BYTE left by N bits and is marked obsolete in favour of ROL; a negative N yields 0.
 */
using System;
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
  /*******************************************************************************
    ROL
   ******************************************************************************/
  [FUNCTION("BYTE")]
  [Obsolete("Please use ROL instead.") ]
  public class ROL_BYTE
  { 
    //------------------- IL-Method
    static public byte __Process([VAR_INPUT("BYTE")]byte IN, [VAR_INPUT("INT")]short N)
    { 
      if (N<0)
        return 0;

      // With IN=0x81 and N=1, 0x102 | 0x01 gives 0x103, and the byte cast keeps 0x03.
      return (byte) ((IN<<N)|(IN>>(8-N)));
    }
  }
}
