/*
 * Rounds a double to Int16 half away from zero, so 100.6 becomes 101.1 and truncates to 101. ENO
 * requires the input before rounding to lie between Int16.MinValue and Int16.MaxValue inclusive.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("INT", IsInline = true)]
  public static class LREAL_TO_INT
  {
    public static Int16 __Process
      (
      [VAR_INPUT("LREAL"), NameVisible(false)] Double IN)
    {
      return (Int16)(IN > (Double)0.0 ?
                               IN + 0.5 : IN - 0.5);
    }

    public static bool __Process_ENO(out
                              Int16 OUT,
                              [NameVisible(false), VAR_INPUT("LREAL")]
                              Double IN)
    {
      OUT = (Int16)(IN > (Double)0.0 ?
                              IN + 0.5 : IN - 0.5);
      return ((IN >= Int16.MinValue) &&
              (IN <= Int16.MaxValue));
    }
  }
}
