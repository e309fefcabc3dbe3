/*
 * Rotates a 32-bit DWORD left by N bits and is marked obsolete in favour of ROL; a negative N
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
	[FUNCTION("DWORD")]
  [Obsolete("Please use ROL instead.") ]
  public class ROL_DWORD
  {
    //------------------- IL-Method
    static public uint __Process([VAR_INPUT("DWORD")]uint IN, [VAR_INPUT("INT")]short N)
    {
      if (N<0)
        return 0 ;

      // uint shifts drop the overflow bits themselves: IN=0x80000001 and N=4 give 0x00000010 | 0x8
      // = 0x18.
      return ((IN<<N)|(IN>>(32-N)));
    }
  }
}
