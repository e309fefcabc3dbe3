/*
 * Rounds a double to Int32 half away from zero by adding or subtracting 0.5 before the truncating
 * cast, so -2.5 becomes -3.0 and gives -3. ENO tests the unrounded input against Int32.MinValue
 * and Int32.MaxValue, both inclusive.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("DINT", IsInline=true)]
  public static class LREAL_TO_DINT
  {
    public static Int32 __Process
      (
      [VAR_INPUT("LREAL"), NameVisible(false)] Double IN)
    {
      return (Int32)(IN > (Double)0.0 ?
                               IN + 0.5 : IN - 0.5);
    }

    public static bool __Process_ENO(out
                              Int32 OUT,
                              [NameVisible(false), VAR_INPUT("LREAL")]
                              Double IN)
    {
      OUT = (Int32)(IN > (Double)0.0 ?
                              IN + 0.5 : IN - 0.5);
      return ((IN >= Int32.MinValue) &&
              (IN <= Int32.MaxValue));
    }
  }
}
