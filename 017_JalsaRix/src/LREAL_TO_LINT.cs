/*
 * Rounds a double to Int64 half away from zero with the ±0.5 step and a truncating cast. ENO is
 * true only strictly between -1125899906842624 and 1125899906842624, that is ±2^50, which is a
 * narrower band than Int64 holds.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("LINT", IsInline = true)]
  public static class LREAL_TO_LINT
  {
    public static Int64 __Process
      (
      [VAR_INPUT("LREAL"), NameVisible(false)] Double IN)
    {
      return (Int64)(IN > (Double)0.0 ?
                               IN + 0.5 : IN - 0.5);
    }

    public static bool __Process_ENO(out
                              Int64 OUT,
                              [NameVisible(false), VAR_INPUT("LREAL")]
                              Double IN)
    {
      OUT = (Int64)(IN > (Double)0.0 ?
                              IN + 0.5 : IN - 0.5);
      return ((IN > -1125899906842624.0) &&
              (IN < 1125899906842624.0));
    }
  }
}
