/*
 * Rounds a double half away from zero into UInt16, so 0.5 gives 1 and -0.4 becomes -0.9 and gives
 * 0. ENO is true only for input from 0 to UInt16.MaxValue.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("WORD", IsInline = true)]
  public static class LREAL_TO_WORD
  {
    public static UInt16 __Process
    (
      [VAR_INPUT("LREAL"), NameVisible(false)] Double IN)
    {
      return (UInt16)(IN > (Double)0.0 ?
                               IN + 0.5 : IN - 0.5);
    }

    public static bool __Process_ENO(out
                              UInt16 OUT,
                              [NameVisible(false), VAR_INPUT("LREAL")]
                              Double IN)
      {
      OUT = (UInt16)(IN > (Double)0.0 ?
                              IN + 0.5 : IN - 0.5);
      return ((IN >= 0.0) && (IN <= UInt16.MaxValue));
    }
  }
}
