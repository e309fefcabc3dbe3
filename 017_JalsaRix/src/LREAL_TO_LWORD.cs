using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("LWORD", IsInline = true)]
  public static class LREAL_TO_LWORD
  {
    public static UInt64 __Process
      (
      [VAR_INPUT("LREAL"), NameVisible(false)] Double IN)
    {
      // Rounds half away from zero; only positive inputs get +0.5.
      return (UInt64)(IN > (Double)0.0 ?
                          IN + 0.5 : IN - 0.5);
    }

    public static bool __Process_ENO(
      out
      UInt64 OUT,
      [VAR_INPUT("LREAL"), NameVisible(false)]
      Double IN)
    {
      OUT = (UInt64)(IN > (Double)0.0 ?
                              IN + 0.5 : IN - 0.5);
      // UInt64.MaxValue rounds up to 2^64 as a double, which does not fit, so an input of
      // exactly 2^64 fails this test.
      return ((IN >= 0.0) && (IN < UInt64.MaxValue));
    }
  }
}
