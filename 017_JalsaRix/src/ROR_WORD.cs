/*
 * Rotates a 16-bit WORD right by N bits and is marked obsolete in favour of ROR; a negative N
 * yields 0.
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
  [FUNCTION("WORD")]
  [Obsolete("Please use ROR instead.") ]
  public class ROR_WORD
  {
    //------------------- IL-Method
    static public ushort __Process([VAR_INPUT("WORD")]ushort IN, [VAR_INPUT("INT")]short N)
    { 
      if (N<0)
        return 0 ;

      // With IN=0x0003 and N=1, 0x1 | 0x18000 gives 0x18001, and the ushort cast keeps 0x8001.
      return (ushort) ((IN>>N)|(IN<<(16-N)));
    }
  }
}
