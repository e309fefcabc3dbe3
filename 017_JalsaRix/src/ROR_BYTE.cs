/*
 * Rotates a BYTE right by N bits and is marked obsolete in favour of ROR; a negative N yields 0.
 */
using System;
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
  /*******************************************************************************
    ROR
   ******************************************************************************/
  [FUNCTION("BYTE")]
  [Obsolete("Please use ROR instead.") ]
  public class ROR_BYTE
  {
    //------------------- IL-Method
    static public byte __Process([VAR_INPUT("BYTE")]byte IN, [VAR_INPUT("INT")]short N)

    { 
      if (N<0)
        return 0;

      // With IN=0x81 and N=1, 0x40 | 0x4080 gives 0x40C0, and the byte cast keeps 0xC0.
      return (byte) ((IN>>N)|(IN<<(8-N)));
    }
  }
}
