/*
 * Rounds a double half away from zero into UInt32 by the ±0.5 step and a truncating cast. ENO
 * requires 0 <= IN <= UInt32.MaxValue on the value before rounding, so -0.2 clears ENO even though
 * OUT is 0.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("UDINT", IsInline = true)]
  public static class LREAL_TO_UDINT
  {
    public static UInt32 __Process
    (
      [NameVisible(false), VAR_INPUT("LREAL")] 
      Double IN)
    {
      return (UInt32)(IN > (Double)0.0 ?
                               IN + 0.5 : IN - 0.5);
    }

    public static bool __Process_ENO(out
                              UInt32 OUT,
                              [NameVisible(false), VAR_INPUT("LREAL")]
                              Double IN)
    {
      OUT = (UInt32)(IN > (Double)0.0 ?
                              IN + 0.5 : IN - 0.5);
      return ((IN >= 0.0) && (IN <= UInt32.MaxValue));
    }
  }

}
