/*
 * Maps a double to BOOL as true for any value not equal to zero. -0.0 gives false, and NaN gives
 * true because NaN != 0. The ENO variant always returns true.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("BOOL", IsInline = true)]
  public static class LREAL_TO_BOOL
  {
    public static bool __Process
      (
      [NameVisible(false), VAR_INPUT("LREAL")] Double IN)
    {
      return !(IN == (Double)0.0);
    }

    public static bool __Process_ENO(
      out
      bool OUT,
      [VAR_INPUT("LREAL"), NameVisible(false)]
      Double IN)
    {
      OUT = !(IN == (Double)0.0);
      return true;
    }
  }
}
