/*
 * Rounds a double into a byte half away from zero, as in 254.5 to 255. ENO compares the unrounded
 * input with 0 and byte.MaxValue, so 255.2 clears ENO even though OUT is 255.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("USINT", IsInline = true)]
  public static class LREAL_TO_USINT
  {
    public static Byte __Process
      (
      [NameVisible(false), VAR_INPUT("LREAL")] Double IN)
      {
      return (Byte)(IN > (Double)0.0 ?
                              IN + 0.5 : IN - 0.5);
    }

    public static bool __Process_ENO(out
                              Byte OUT,
                              [NameVisible(false), VAR_INPUT("LREAL")] 
                              Double IN)
    {
      OUT = (Byte)(IN > (Double)0.0 ?
                              IN + 0.5 : IN - 0.5);
      return ((IN >= 0.0) && (IN <= byte.MaxValue));
    }
  }
}
