/*
 * Rounds a double to UInt32 with the same ±0.5 step, so 7.5 becomes 8.0 and truncates to 8. Zero
 * takes the subtract branch, and -0.5 truncates to 0. ENO needs input from 0 to UInt32.MaxValue.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("DWORD", IsInline = true)]
  public static class LREAL_TO_DWORD
  {
    public static UInt32 __Process
      (
      [VAR_INPUT("LREAL"), NameVisible(false)] 
      Double IN)
    {
      return (UInt32)(IN > (Double)0.0 ?
                               IN + 0.5 : IN - 0.5);
    }

    public static bool __Process_ENO(
      out
      UInt32 OUT,
      [VAR_INPUT("LREAL"), NameVisible(false)]
      Double IN)
    {
      OUT = (UInt32)(IN > (Double)0.0 ?
                              IN + 0.5 : IN - 0.5);
      return ((IN >= 0.0) && (IN <= UInt32.MaxValue));
    }
  }
}
