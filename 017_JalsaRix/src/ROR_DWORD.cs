/*
 * Rotates a 32-bit DWORD right by N bits and is marked obsolete in favour of ROR; a negative N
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
	[FUNCTION("DWORD")]
  [Obsolete("Please use ROR instead.") ]
  public class ROR_DWORD
  {
    //------------------- IL-Method
    static public uint __Process([VAR_INPUT("DWORD")]uint IN, [VAR_INPUT("INT")]short N)

    {
      if (N<0)
        return 0 ;

      // With IN=0x18 and N=4, 0x1 | 0x80000000 gives 0x80000001, because the left shift drops the
      // bit that overflows 32 bits.
      return ((IN>>N)|(IN<<(32-N)));
    }
  }
}
