/*
 * Truncates a 64-bit word to its low 16 bits as UInt16, so 65536 gives 0 and 65537 gives 1. The
 * ENO variant returns false for any input above 65535.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("UINT", IsInline = true)]
  public static class LWORD_TO_UINT
  {
    public static UInt16 __Process
      (
      [NameVisible(false), VAR_INPUT("LWORD")] 
      UInt64 IN)
    {
      return (UInt16)IN;
    }

    public static bool __Process_ENO(out 
                              UInt16 OUT,
                              [NameVisible(false), VAR_INPUT("LWORD")]
                              UInt64 IN)
    {
      OUT = (UInt16)IN;
      return (IN <= 65535);
    }
  }
}
