/*
 * Converts a 64-bit word to double through the implicit UInt64 conversion, which rounds values
 * beyond 2^53 to the nearest representable double. The ENO variant always returns true.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("LREAL", IsInline = true)]
  public static class LWORD_TO_LREAL
  {
    public static Double __Process
      (
      [VAR_INPUT("LWORD"), NameVisible(false)]
      UInt64 IN)
    {
      return IN;
    }

    public static bool __Process_ENO(out
                              Double OUT,
                              [VAR_INPUT("LWORD"), NameVisible(false)]
                              UInt64 IN)
    {
      OUT = IN;
      return true;
    }
  }
}
