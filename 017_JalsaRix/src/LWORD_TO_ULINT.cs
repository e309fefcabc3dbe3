/*
 * Passes a 64-bit word through unchanged as ULINT, since both are UInt64. The ENO variant always
 * returns true.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("ULINT", IsInline = true)]
  public static class LWORD_TO_ULINT
  {
    public static UInt64 __Process
      (
      [NameVisible(false), VAR_INPUT("LWORD")]
      UInt64 IN)
    {
      return IN;
    }

    public static bool __Process_ENO(
      out 
      UInt64 OUT,
      [NameVisible(false), VAR_INPUT("LWORD")]
      UInt64 IN)
    {
      OUT = IN;
      return true;
    }
  }
}
