/*
 * Rounds a double half away from zero into UInt64 with the ±0.5 step and a truncating cast. ENO
 * needs a nonnegative input below UInt64.MaxValue, as compared in double.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("ULINT", IsInline = true)]
  public static class LREAL_TO_ULINT
  {
    public static UInt64 __Process
      (
      [NameVisible(false), VAR_INPUT("LREAL")] Double IN)
    {
      return (UInt64)(IN > (Double)0.0 ?
                               IN + 0.5 : IN - 0.5);
    }

    public static bool __Process_ENO(out
                              UInt64 OUT,
                              [NameVisible(false), VAR_INPUT("LREAL")]
                              Double IN)
    {
      OUT = (UInt64)(IN > (Double)0.0 ?
                              IN + 0.5 : IN - 0.5);
      // UInt64.MaxValue as a double is 2^64, which does not fit, so it fails this check.
      return ((IN >= 0.0) && (IN < UInt64.MaxValue));
    }
  }
}
