/*
 * Maps a 64-bit word to BOOL as true for any nonzero value. The ENO variant always returns true.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("BOOL", IsInline = true)]
  public static class LWORD_TO_BOOL
  {
    public static bool __Process
      (
      [NameVisible(false), VAR_INPUT("LWORD")] UInt64 IN)
    {
      return (IN != 0);
    }

    public static bool __Process_ENO(
      out 
      bool OUT,
      [VAR_INPUT("LWORD"), NameVisible(false)] 
      UInt64 IN)
    {
      OUT = (IN != 0);
      return true;
    }
  }
}
