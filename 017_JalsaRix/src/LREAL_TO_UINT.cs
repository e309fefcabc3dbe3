/*
 * Rounds a double to UInt16 half away from zero, so 65534.5 becomes 65535.0 and gives 65535. The
 * ENO variant holds only for input from 0 to UInt16.MaxValue.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("UINT", IsInline = true)]
  public static class LREAL_TO_UINT
  {
    public static UInt16 __Process
    (
      [NameVisible(false), VAR_INPUT("LREAL")] Double IN)
    {
      return (UInt16)(IN > (Double)0.0 ?
                               IN + 0.5 : IN - 0.5);
    }

    public static bool __Process_ENO(
      out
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
