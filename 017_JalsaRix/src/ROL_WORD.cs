/*
 * Rotates a 16-bit WORD left by N bits and is marked obsolete in favour of ROL; a negative N
 * yields 0.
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
  [FUNCTION("WORD")]
  [Obsolete("Please use ROL instead.") ]
  public class ROL_WORD
  {
    //------------------- IL-Method
    static public ushort __Process([VAR_INPUT("WORD")]ushort IN, [VAR_INPUT("INT")]short N)
    {
      if (N<0)
        return 0;

      // With IN=0x8001 and N=1, 0x10002 | 0x1 gives 0x10003, and the ushort cast keeps 0x0003.
      return (ushort) ((IN<<N)|(IN>>(16-N)));
    }
  }
}
