/*
 * Rounds a double half away from zero into a byte: 0.5 is added to positive input and subtracted
 * otherwise, then the cast truncates, so 2.5 gives 3 and 2.4 gives 2. ENO checks that the
 * unrounded input lies in 0 to 255.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("BYTE", IsInline = true)]
  public static class LREAL_TO_BYTE
  {
    public static Byte __Process
      (
      [VAR_INPUT("LREAL"), NameVisible(false)] 
      Double IN)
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
      return ((IN >= 0.0) && (IN <= 255.0));
    }
  }
}
